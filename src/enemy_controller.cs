/*
 * Drives one enemy soldier. It picks a destination from the object tagged dest_pos, runs there on
 * its NavMeshAgent or, as a paratrooper, slides down with the agent disabled, then turns to the
 * player's starting position and fires. Harm arrives through bullet triggers and through the
 * messages damage, explode, die_with_air_strike and die_with_barrel. Every death path is guarded
 * by is_soldier_dead, so each soldier increments GameManager.soldier_killed at most once before it
 * is destroyed a few seconds later.
 */
using UnityEngine;

public class enemy_controller : MonoBehaviour {

	GameObject player;
	Vector3 player_pos;
	int health_value = 100;
	UnityEngine.AI.NavMeshAgent agent;
	[HideInInspector]
	public int my_pos_id = -1;
	bool is_running;
	public string[] animations;
	public Animation anim;
	string current_animation;

	bool is_dead;

	Vector3 target_point;

	int counter;

	bool is_soldier_dead;

	public GameObject bullet_prefab;
	public Transform bullet_fire_pos;
	public GameObject blood_prefab;
	public Transform blood_ins_pos;
	int bullet_count;

	InGameGUI gui_script;

	public GameObject air_strike_explosion;

	//for the para trooper
	public bool is_para_trooper;
	public GameObject parashoot;
	dest_positions dest_script;

	// Use this for initialization
	void Start () {

		player = GameObject.FindGameObjectWithTag ("Player");
		player_pos = player.transform.position;
		agent = GetComponent<UnityEngine.AI.NavMeshAgent> ();

		dest_script = GameObject.FindGameObjectWithTag ("dest_pos").GetComponent<dest_positions> ();

		// The spawner sends my_spawn_id right after Instantiate, so the value is set before Start
		// runs. If it was never sent (-1) or points past the destination list (for example 7 with
		// five points), a random destination is used instead.
		if (my_pos_id  == -1 || my_pos_id >= dest_script.dest_pos.Length)
			my_pos_id = Random.Range (0, dest_script.dest_pos.Length);
		
		if (!is_para_trooper) {
			agent.SetDestination (dest_script.dest_pos [my_pos_id].position);
			// Random.Range with float bounds gives each ground soldier its own run speed between
			// 10 and 12.
			agent.speed = Random.Range (10f, 12f);
			anim.CrossFade (animations [0], 0.01f);
			current_animation = animations [0];
			is_running = true;
			target_point = dest_script.dest_pos [my_pos_id].position;
		} else if (is_para_trooper) {
			target_point = dest_script.dest_pos [my_pos_id].position;
			is_running = true;
			// Paratroopers play animations[7] while descending. Their agent is disabled so that
			// Update can move the transform directly.
			current_animation = animations [7];
			agent.enabled = false;
		}
	

		gui_script = GameObject.FindGameObjectWithTag ("ingamegui").GetComponent<InGameGUI> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Soldiers freeze, and do not fire, while dead or while InGameGUI's Mode is anything other
		// than Normal.
		if (is_dead || gui_script.Mode != GameMode.Normal)
			return;
		
		if (is_running) {
			if (is_para_trooper) {
				transform.position = Vector3.MoveTowards (transform.position, target_point, 10 * Time.deltaTime);
			}
			counter++;
			// Arrival is checked every fifth frame. The paratrooper's MoveTowards above still runs
			// every frame.
			if (counter >= 5) {
				counter = 0;
				float dist = Vector3.Distance (target_point, transform.position);
				// Ground soldiers stop within 6 units of the target. Paratroopers must come within
				// 1 unit, then they are set to a height of 0.09 and the chute object is hidden.
				if (dist <= 6.0f && !is_para_trooper) {
					is_running = false;
					current_animation = this.animations [5];
					agent.ResetPath ();
					agent.Stop (true);

				} else if (dist <= 1.0f && is_para_trooper) {
					is_running = false;
					current_animation = this.animations [5];
					transform.position = new Vector3 (transform.position.x, 0.09f, transform.position.z);
					parashoot.SetActive (false);
				}

			}
		} else {
			//look at player 
			transform.LookAt (player_pos);
		}

		// Each time the current clip finishes, it is cross-faded again. While that clip is the
		// firing clip animations[5], every restart fires one bullet, so the fire rate follows the
		// clip's length.
		if (!anim.IsPlaying (current_animation)) {
			anim.CrossFade (current_animation, 0.01f);

			//fire
			if (current_animation == this.animations [5]) {

				GameObject bullet = Instantiate (bullet_prefab, bullet_fire_pos.position, Quaternion.identity);
				enemy_bullet_mover bullet_script = bullet.GetComponent<enemy_bullet_mover> ();
				// Integer Random.Range excludes its upper bound, so shots land 5 to 9 units right
				// of the player and 0 to 3 units above. Every fifth bullet (counts 5, 10, 15 and
				// so on) is retargeted straight at player_pos.
				bullet_script.target = new Vector3 (player_pos.x + Random.Range (5, 10), player_pos.y + Random.Range (0, 4), player_pos.z);
				bullet_count++;

				if (bullet_count % 5 == 0) {
					bullet_script.target = player_pos;
				}
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{

		if (other.CompareTag ("Bullet")) {
			

			// A bullet with a Damage component costs its Damage value, and one without costs 20. A
			// hit above 80 also sends explode with this soldier's position to every other soldier,
			// and explode only affects those within 15 units.
			Damage script = other.gameObject.GetComponent<Damage> ();
			if (script != null) {
				health_value -= script.Damage;

				if (script.Damage > 80) {

					GameObject[] enemies = GameObject.FindGameObjectsWithTag ("enemy_soldier");

					if (enemies.Length > 0) {
						
						foreach (GameObject soldier in enemies) {
							if (soldier != null && soldier != this.gameObject) {
								soldier.SendMessage ("explode", transform.position);
							}
						}
					}
				}

			} else {
				health_value -= 20;
			}


			Instantiate (blood_prefab, blood_ins_pos.position, Quaternion.identity);

			// From 100 health, five plain 20-point hits kill: 100 becomes 80, 60, 40, 20 and then
			// 0.
			if (health_value <= 0 && !is_soldier_dead) {
				is_dead = true;

				if (agent.hasPath) {
					agent.Stop ();
				}

				// A paratrooper shot while still descending gets gravity and a non-kinematic body,
				// so it falls instead of hanging in the air.
				if (is_para_trooper && is_running) {
					GetComponent<Rigidbody> ().isKinematic = false;
					GetComponent<Rigidbody> ().useGravity = true;
					parashoot.SetActive (false);
				}

				anim.Stop ();
				anim.CrossFade (animations [4], 0.1f);
				current_animation = animations [4];
				BoxCollider bc = this.gameObject.GetComponent<BoxCollider> ();
				bc.enabled = false;
				is_soldier_dead = true;
				GameManager.soldier_killed++;

				Destroy (this.gameObject, 4);

				//also need to tell the bullet to destroy itself
				other.gameObject.SendMessage ("Active");
			}

		}
	}

	/// <summary>
	/// Each call costs a flat 20 health. Once dead, further calls do nothing, not even spawn blood.
	/// </summary>
	public void damage()
	{
		if (!is_soldier_dead) {

			
			health_value -= 20;

			Instantiate (blood_prefab, blood_ins_pos.position, Quaternion.identity);

			if (health_value <= 0) {
				is_dead = true;

				if (agent.hasPath) {
					agent.Stop ();
				}

				if (is_para_trooper && is_running) {
					GetComponent<Rigidbody> ().isKinematic = false;
					GetComponent<Rigidbody> ().useGravity = true;
					parashoot.SetActive (false);
				}

				anim.CrossFade (animations [4], 0.01f);
				current_animation = animations [4];
				BoxCollider bc = this.gameObject.GetComponent<BoxCollider> ();
				bc.enabled = false;
				is_soldier_dead = true;
				GameManager.soldier_killed++;

				Destroy (this.gameObject, 4);


			}
		}

	}

    /// <summary>
    /// Only soldiers within 15 units of the blast point are affected. They get physics enabled and
    /// lose 100 health, which kills one at full health and plays the slowed animations[6].
    /// </summary>
    public void explode(Vector3 point)
	{
		if (!is_soldier_dead) {

			float distance = Vector3.Distance (transform.position, point);

			if (distance <= 15) {
				GetComponent<Rigidbody> ().isKinematic = false;
				GetComponent<Rigidbody> ().useGravity = true;
				health_value -= 100;

				Instantiate (blood_prefab, blood_ins_pos.position, Quaternion.identity);

				if (health_value <= 0) {
					is_dead = true;

					if (agent.hasPath) {
						agent.Stop ();
					}

					if (is_para_trooper && is_running) {
						GetComponent<Rigidbody> ().isKinematic = false;
						GetComponent<Rigidbody> ().useGravity = true;
						parashoot.SetActive (false);
					}

					anim.GetComponent<Animation> () [animations [6]].speed = 0.8f;
					anim.CrossFade (animations [6], 0.01f);
					current_animation = animations [6];
					BoxCollider bc = this.gameObject.GetComponent<BoxCollider> ();
					bc.enabled = false;
					GameManager.soldier_killed++;
					is_soldier_dead = true;
					Destroy (this.gameObject, 4);


				}

			}
		}
	}

	/// <summary>
	/// A loss of 1000 always kills whatever health is left. This path alone also spawns
	/// air_strike_explosion at the body.
	/// </summary>
	public void die_with_air_strike()
	{
		if (!is_soldier_dead) {
			
			health_value -= 1000;

			Instantiate (blood_prefab, blood_ins_pos.position, Quaternion.identity);

			if (health_value <= 0) {
				is_dead = true;

				if (agent.hasPath) {
					agent.Stop ();
				}

				if (is_para_trooper && is_running) {
					GetComponent<Rigidbody> ().isKinematic = false;
					GetComponent<Rigidbody> ().useGravity = true;
					parashoot.SetActive (false);
				}

				anim.CrossFade (animations [4], 0.01f);
				current_animation = animations [4];
				BoxCollider bc = this.gameObject.GetComponent<BoxCollider> ();
				bc.enabled = false;
				is_soldier_dead = true;
				GameManager.soldier_killed++;

				if (air_strike_explosion != null) {
					Instantiate (air_strike_explosion, transform.position, Quaternion.identity);
				}


				Destroy (this.gameObject, 4);


			}
		}
	}

	/// <summary>
	/// Same certain kill as the air strike, without an explosion prefab. The body is removed after
	/// 3 seconds rather than 4.
	/// </summary>
	public void die_with_barrel()
	{
		if (!is_soldier_dead) {

			health_value -= 1000;

			Instantiate (blood_prefab, blood_ins_pos.position, Quaternion.identity);

			if (health_value <= 0) {
				is_dead = true;

				if (agent.hasPath) {
					agent.Stop (true);
				}

				if (is_para_trooper && is_running) {
					GetComponent<Rigidbody> ().isKinematic = false;
					GetComponent<Rigidbody> ().useGravity = true;
					parashoot.SetActive (false);
				}

				anim.CrossFade (animations [4], 0.01f);
				current_animation = animations [4];
				BoxCollider bc = this.gameObject.GetComponent<BoxCollider> ();
				bc.enabled = false;
				is_soldier_dead = true;
				GameManager.soldier_killed++;

				Destroy (this.gameObject, 3);


			}
		}
	}

	public void my_spawn_id(int id)
	{
		my_pos_id = id;
	}
}
