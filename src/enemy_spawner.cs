/*
 * Runs the enemy waves for GameManager.level_no, treating 0 as level 1. Awake sets the level's
 * missile allowance (helis plus humvees plus one) and passes it to the UI. Update waits until at
 * most two soldiers remain, then spawns one soldier per frame across consecutive start points.
 * After each wave it adds at most one heli and one humvee. After the last wave it spawns all
 * remaining vehicles and sets GameManager.waves_completed.
 */
using UnityEngine;

public class enemy_spawner : MonoBehaviour {

	public static int max_rockets;

	public int[] number_of_waves;
	public GameObject enemy_soldier_prefab;
	public GameObject para_trooper_prefab;
	array_start_pos start_positions_script;
	int counter;
	bool can_gen_enemies;
	int number_to_generate;
	int start_rand = 0;
	int min_enemies = 2;
	int max_start_pos;
	[HideInInspector]
	public bool waves_completed;
	int current_wave;
	int max_waves;
	int level_no;

	//for the humvee
	public GameObject humvee_prefab;
	public int[] number_of_humvees;
	class_of_trans start_pos_script;
	int max_humvee_start_pos;
	int humvee_rand_pos;
	int humvee_generated;
	//helicopter variables
	public int[] number_of_helis;
	class_of_trans heli_start_pos;
	int max_heli_start_pos;
	int ran_heli_start_pos;
	int heli_generated;
	public GameObject heli_prefab;
	public int[] max_number_of_waves;
	int max_of_wave;

	InGameGUI gui_script;

	class_of_trans para_trooper_start_pos;

    public GamePlayUiController gamePlayUiController;

    void Awake()
	{
        
		level_no = GameManager.level_no;
        if (level_no == 0)
            level_no = 1;
		// Both arrays must have an entry at level_no. For example, 1 heli and 2 humvees give 4
		// rockets. Otherwise the allowance falls back to 3.
		if (level_no < number_of_helis.Length && level_no < number_of_humvees.Length) {
			max_rockets = number_of_helis [level_no] + number_of_humvees [level_no] + 1;
		} else {
			max_rockets = 3;
			Debug.Log ("problem is with the level number and array in enemy_spawner");
		}


        this.gamePlayUiController.LevelMissiles(max_rockets);
	}
	// Use this for initialization
	void Start () {
		waves_completed = false;
		can_gen_enemies = false;


		start_positions_script = GameObject.FindGameObjectWithTag ("env").GetComponent<array_start_pos> ();
		max_start_pos = start_positions_script.array_enemy_pos.Length;
		max_waves = number_of_waves [level_no];
		current_wave = 0;

		start_pos_script = GameObject.FindGameObjectWithTag ("humvee_spawn_pos").GetComponent<class_of_trans> ();
		max_humvee_start_pos = start_pos_script.trasn.Length;
		humvee_rand_pos = Random.Range (0, max_humvee_start_pos);

		//for the helicopter
		heli_start_pos = GameObject.FindGameObjectWithTag ("heli_spawn_pos").GetComponent<class_of_trans> ();
		max_heli_start_pos = heli_start_pos.trasn.Length;
		ran_heli_start_pos = Random.Range (0, max_heli_start_pos);


		//set the waves
		if (level_no < max_number_of_waves.Length && level_no > 0) {
			max_of_wave = max_number_of_waves [level_no];
		} else {
			max_of_wave = Random.Range (10,15);
			Debug.Log ("maximum number of waves is not defined in aray");
		}

		if (GameObject.FindGameObjectWithTag ("para_trooper_start")) {
			para_trooper_start_pos = GameObject.FindGameObjectWithTag ("para_trooper_start").GetComponent<class_of_trans> ();
		}

	}

	// Update is called once per frame
	void Update () {

		// Once all waves are done, the flags are set every frame and nothing else spawns.
		if (current_wave >= max_waves) {

			if (!waves_completed) {
				GameManager.waves_completed = true;
			}
			waves_completed = true;
			return;
		}
		//too generate the enemy
		if (!can_gen_enemies) {
			
			counter++;
			if (counter >= 5) {
				GameObject[] enemies = GameObject.FindGameObjectsWithTag ("enemy_soldier");

				// A new wave starts only when two or fewer soldiers (min_enemies) remain. The
				// check can first run once counter reaches 5.
				if (enemies.Length <= min_enemies) { 
					
					// The upper bound is exclusive, so a maximum of 12 gives 6 to 11 soldiers.
					number_to_generate = Random.Range (6, max_of_wave);

					start_rand = Random.Range (0, max_start_pos);
					can_gen_enemies = true;
				}

			}

		} else {

			if (number_to_generate > 0) {

				bool call_para_trooper = false;

				// From level 12, each spawn has a 1 in 5 chance of being a paratrooper: randd is
				// drawn from 1 to 5 and must equal 3. The paratrooper uses the same start_rand
				// index on the paratrooper start list.
				if (level_no >= 12 && para_trooper_prefab != null && para_trooper_start_pos != null) {
					int randd = Random.Range (1, 6);
					if(randd == 3) {
						call_para_trooper = true;
					}
				}

				GameObject obj;
				if (!call_para_trooper) {
					obj = Instantiate (enemy_soldier_prefab, start_positions_script.array_enemy_pos [start_rand].position, Quaternion.identity);
				} else {
					obj = Instantiate (para_trooper_prefab, para_trooper_start_pos.trasn [start_rand].position, para_trooper_start_pos.trasn [start_rand].rotation);
				}
				// The start index travels to the new object, so a soldier aims for the destination
				// with the same index.
				obj.SendMessage ("my_spawn_id", start_rand);
				start_rand++;
				number_to_generate--;
				// The index wraps around. With 4 start points, index 3 is followed by 0.
				if (start_rand >= max_start_pos) {
					start_rand = 0;
				}

			} else {
				// Wave finished: current_wave advances and, while any remain, one heli and one
				// humvee are added.
				can_gen_enemies = false;
				current_wave++;
				if (heli_generated < number_of_helis [level_no]) {
					make_heli ();
					heli_generated++;
				}

				if (humvee_generated < number_of_humvees [level_no]) {
					make_humvee ();
					humvee_generated++;
				}

				// On the last wave, the loops spawn every vehicle not yet generated, so all of
				// them are in play before the end check.
				if (current_wave >= max_waves) {
					GameManager.waves_completed = true;
					while (humvee_generated < number_of_humvees[level_no]) {
						make_humvee ();
						humvee_generated++;
					}

					while (heli_generated < number_of_helis[level_no]) {
						make_heli ();
						heli_generated++;
					}



									
				}
			}
		}
	}

	public void make_humvee()
	{
		print("humvee function called");

		if (humvee_prefab != null) {

			GameObject ho = Instantiate (humvee_prefab, start_pos_script.trasn [humvee_rand_pos].position, Quaternion.identity);

			ho.SendMessage ("set_spawn_id", humvee_rand_pos);

			humvee_rand_pos++;
			// The humvee start index wraps the same way as the soldier index.
			if (humvee_rand_pos >= max_humvee_start_pos) {
				humvee_rand_pos = 0;
			}
		}
	}

	public void make_heli()
	{
		if (heli_prefab != null) {

			GameObject ho = Instantiate (heli_prefab, heli_start_pos.trasn [ran_heli_start_pos].position, Quaternion.identity);

			ho.SendMessage ("my_spawn_id", ran_heli_start_pos);

			ran_heli_start_pos++;
			if (ran_heli_start_pos >= max_heli_start_pos) {
				ran_heli_start_pos = 0;
			}
		}
	}

	/// <summary>
	/// Picks a fresh start point and schedules humvee n at n×10 seconds. Three humvees arrive at
	/// 10, 20 and 30 s.
	/// </summary>
	public void invoke_humvees()
	{
		humvee_rand_pos = Random.Range (0, max_humvee_start_pos);
		if (number_of_humvees [level_no] > 0) {
			for (int ht = 1; ht <= number_of_humvees[level_no]; ht++) {
				Invoke ("make_humvee", ht * 10);
			}
		}
	}

	public void invoke_heli()
	{
		//now invoke helicopter
		for (int ht = 1; ht <= number_of_helis[level_no]; ht++) {
			// Helicopter n is spawned at n×12 seconds, each from the next heli start point.
			Invoke ("make_heli", ht * 12);
		}
	}
}
