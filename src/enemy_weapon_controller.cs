/*
 * Fires a vehicle's weapon at the position of the object tagged BulletToLook, captured once in
 * Start. Firing begins when the vehicle's root comes within min_distance of that object's current
 * position, checked every fifth frame, or when start_firing is called, and StopFiring halts it.
 * Weapons without a rocket fire bullets only. With a rocket, the weapon switches at random between
 * bullet mode and rocket mode at Start, then again after every 50 bullets or every single rocket.
 */
using UnityEngine;

public class enemy_weapon_controller : MonoBehaviour {


	Transform player;
	Vector3 player_pos;
	int counter;
	bool can_fire;
	float next_fire_time;
	public float min_distance;
	/// <summary>
	/// This is the minimum gap in seconds between shots.
	/// </summary>
	public float fire_rate = 0.04f;

	public int xMaxValue = 3;
	public int yMaxValue = 3;

	float simple_fire_rate;
	float rocket_fire_rate;
	bool fire_rocket_on;
	int number_of_fire;

	public GameObject bullet_prefab;
	public Transform bullet_pos;

	public bool has_rocket;
	public GameObject rocket_prefab;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("BulletToLook").transform;
		player_pos = player.position;


		if (has_rocket) {
			
			// The bullet gap is kept here so that switching back from rocket mode can restore it.
			simple_fire_rate = fire_rate;
			rocket_fire_rate = 3.0f;

			int random = Random.Range (0, 2);

			switch (random) {
			case 0:
				{
					fire_rocket_on = false;
					fire_rate = simple_fire_rate;
					break;
				}

			case 1:
				{
					fire_rocket_on = true;
					fire_rate = rocket_fire_rate;
					break;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		transform.LookAt (player_pos);

		if (!can_fire) {
			counter++;
			if (counter >= 5) {
				counter = 0;
				float dist = Vector3.Distance (player.position, transform.root.position);

				if (dist < min_distance) {
					can_fire = true;

				}
			}
		} else {
			shoot ();
		}

	}

	public void shoot()
	{ 

		if (!(has_rocket)) {
			// next_fire_time holds the time of the last shot. With fire_rate 0.04 a shot is
			// allowed about 25 times a second, but never more than once per frame.
			if (Time.time > next_fire_time + fire_rate) {
				next_fire_time = Time.time;

				//fire the bullet
				GameObject bullet = Instantiate (bullet_prefab, bullet_pos.position, Quaternion.identity);
				enemy_bullet_mover bullet_script = bullet.GetComponent<enemy_bullet_mover> ();
				// The integer offsets exclude their maximum, so xMaxValue 3 gives 0 to 2 units.
				bullet_script.target = new Vector3 (player_pos.x + Random.Range (0, xMaxValue), player_pos.y + Random.Range (0, yMaxValue), player_pos.z);
			}

		} else if(!fire_rocket_on) {

			if (Time.time > next_fire_time + fire_rate) {
				next_fire_time = Time.time;

				//fire the bullet
				GameObject bullet = Instantiate (bullet_prefab, bullet_pos.position, Quaternion.identity);
				enemy_bullet_mover bullet_script = bullet.GetComponent<enemy_bullet_mover> ();
				bullet_script.target = new Vector3 (player_pos.x + Random.Range (0, xMaxValue), player_pos.y + Random.Range (0, yMaxValue), player_pos.z);

				number_of_fire++;
				// After 50 bullets the mode is drawn again.
				can_fire_change (50);
			}
		} else if(fire_rocket_on){ //for rocket
			if (Time.time > next_fire_time + fire_rate) {
				next_fire_time = Time.time;


				//fire the rocket
				GameObject bullet = Instantiate (rocket_prefab, bullet_pos.position, Quaternion.identity);
				enemy_bullet_mover bullet_script = bullet.GetComponent<enemy_bullet_mover> ();
				bullet_script.target = new Vector3 (player_pos.x + Random.Range (0, xMaxValue), player_pos.y + Random.Range (0, yMaxValue), player_pos.z);

				// The rocket is turned to face the point it travels to.
				bullet.transform.LookAt (bullet_script.target);
				number_of_fire++;
				// A limit of 1 means the mode is drawn again after every rocket.
				can_fire_change (1);
			}
		
		
	}
	}

	public void start_firing()
	{
		can_fire = true;
	}
	public void StopFiring()
	{
		can_fire = false;
	}

	public void can_fire_change(int max)
	{ //for simple bullet firing
		// Bullet mode and rocket mode each have an even chance.
		if (number_of_fire >= max) {
			number_of_fire = 0;

			int random = Random.Range (0, 2);

			switch (random) {
			case 0:
				{
					fire_rocket_on = false;
					fire_rate = simple_fire_rate;
					break;
				}

			case 1:
				{
					fire_rocket_on = true;
					fire_rate = rocket_fire_rate;
					break;
				}
			}
		}
	}
}
