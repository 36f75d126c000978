/*
 * Drives a helicopter along an SWS splineMove path. At each waypoint except index 0 it pauses for
 * 3 to 6 seconds and has its enemy_weapon_controller fire, then resumes and stops firing. It is
 * destroyed through explode or damage. is_destroyed makes sure the kill is reported once, as enemy
 * type 2, and that heli slot index is freed, when gameSceneController exists.
 */
using UnityEngine;

public class heli_controller : MonoBehaviour {

	Transform player;

	bool flying;

	int counter;

	bool need_rotation;

	public GameObject weapon;

	int my_pos_id = -1;

	bool is_destroyed;

	public GameObject air_strike_explosion;

	int total_health;

    public enemy_weapon_controller enemyController;

    public SWS.splineMove splineMove;

	Transform temp_target;
    public int index;
	// Use this for initialization
	void Start () {

		player = GameObject.FindGameObjectWithTag ("Player").transform;

		splineMove = GetComponent<SWS.splineMove> ();

		total_health = 100;
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void explode()
	{

		if (!is_destroyed) {
			is_destroyed = true;

            if (Singleton<GameController>.Instance.gameSceneController)
            {
                Singleton<GameController>.Instance.gameSceneController.IncrementEnemiesCountWithType(2);
                Singleton<GameController>.Instance.enemiesPulling.MakeHeliSlotFree(index);
            }

            Destroy(this.gameObject);

		}

	}

	public void damage(int damage_amount)
	{
		
        if (is_destroyed)
            return;

		total_health -= damage_amount;

		// Health must drop below zero. A 100-point hit leaves 0 and the heli survives, while 101
		// destroys it.
		if (total_health < 0 && !is_destroyed) {
			
			is_destroyed = true;
            if (Singleton<GameController>.Instance.gameSceneController) 
            {
                Singleton<GameController>.Instance.gameSceneController.IncrementEnemiesCountWithType(2);
                Singleton<GameController>.Instance.enemiesPulling.MakeHeliSlotFree(index);
            }
			if (air_strike_explosion != null) {
				Instantiate (air_strike_explosion, transform.position, Quaternion.identity);
			}

			Destroy (this.gameObject);

		}

	}


	public void my_spawn_id(int id)
	{

	}

	public void ReachedAtPoint(int index)
	{
        if (index == 0)
            return;

        if (splineMove)
        {
            // The integer bound is exclusive, so the pause lasts 3 to 6 seconds.
            int pauseTime = Random.Range(3, 7);
            splineMove.Pause(pauseTime);
            enemyController.start_firing();
            // Resume is scheduled for the same number of seconds as the pause.
            Invoke("StartHeliAgain", pauseTime);
        }
	}

    private void StartHeliAgain()
    {
        if (splineMove)
        {
            splineMove.Resume();
            enemyController.StopFiring();
        }
    }
}
