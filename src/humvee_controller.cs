/*
 * Drives a humvee that follows an SWS splineMove path. At each waypoint except index 0 it stops
 * for 3 to 6 seconds and its enemy_weapon_controller fires, and firing stops when the humvee moves
 * on. Destruction through explode or damage runs once because of is_destroyed. It reports enemy
 * type 1 and frees humvee slot index when gameSceneController exists. It then leaves a wreck from
 * destroyed_car with the same rotation, if that prefab is set, before removing the humvee.
 */
using UnityEngine;

public class humvee_controller : MonoBehaviour {

	class_of_trans start_pos_script;

	class_of_trans end_pos_script;

	int max_start_pos;

	int max_end_pos;

	bool is_moving;

	Vector3 target_point;

	int counter;

	float stopping_distance;

	public int total_health = 100;

	int my_pos_id = -1;

	public GameObject weapon;

	bool is_destroyed;

	public GameObject destroyed_car;

	public GameObject air_strike_explosion;

    public SWS.splineMove splineMove;

    public enemy_weapon_controller enemyController;

    public int index;
	// Use this for initialization
	void Start () {	
		is_destroyed = false;
       splineMove = GetComponent<SWS.splineMove>();
	}
	
	// Update is called once per frame
	void Update () {

	}


	/// <summary>
	/// The enemy count and the slot are updated whether or not a wreck prefab is set.
	/// </summary>
	public void explode()
	{
		
		if (!is_destroyed) {
			is_destroyed = true;

            if (Singleton<GameController>.Instance.gameSceneController)
            {
                Singleton<GameController>.Instance.gameSceneController.IncrementEnemiesCountWithType(1);
                Singleton<GameController>.Instance.enemiesPulling.MakeHumveeSlotFree(index);
            }

			if (destroyed_car != null) {

				// The wreck copies the humvee's rotation so it lies where the humvee stood.
				GameObject ho = Instantiate (destroyed_car, transform.position, Quaternion.identity);
				ho.transform.localEulerAngles = transform.localEulerAngles;


                Destroy(this.gameObject);

			} else {
				Destroy (this.gameObject);
			}
		}

	}

	public void damage(int damage_amount)
	{
        if (is_destroyed)
            return;
        
       
		// total_health is public, so each prefab can set its own value. With the default 100, it
		// must go below zero: hits of 60 and 40 leave 0, and only a third hit destroys it.
		total_health -= damage_amount;

		if (total_health < 0 && !is_destroyed) {

			is_destroyed = true;

            if (Singleton<GameController>.Instance.gameSceneController)
            {
                Singleton<GameController>.Instance.gameSceneController.IncrementEnemiesCountWithType(1);
                Singleton<GameController>.Instance.enemiesPulling.MakeHumveeSlotFree(index);
            }

            // This path adds the explosion prefab, with or without a wreck, which explode does not
            // do.
            if (destroyed_car != null)
            {
                GameObject ho = Instantiate(destroyed_car, transform.position, Quaternion.identity);
                ho.transform.localEulerAngles = transform.localEulerAngles;
                

                if (air_strike_explosion != null)
                {
                    Instantiate(air_strike_explosion, transform.position, Quaternion.identity);
                }

                Destroy(this.gameObject);
            }
            else {
                if (air_strike_explosion != null) {
                    Instantiate(air_strike_explosion, transform.position, Quaternion.identity);
                }
                Destroy(this.gameObject);
            }


			
		}

		// The log also runs on the killing hit. Hits after destruction return earlier and are not
		// logged.
		print ("got damage : " + damage_amount + " ramaining : " + total_health);

    }

	public void set_spawn_id(int id)
	{
		
	}

    public void ReachedAtPoint(int index)
	{
      
        if (index == 0)
            return;

        if (splineMove)
        {
            // The pause is 3 to 6 whole seconds, and StartHumveeAgain is invoked after that same
            // number of seconds.
            int pauseTime = Random.Range(3, 7);
            splineMove.Pause(pauseTime);
            enemyController.start_firing();
            Invoke("StartHumveeAgain", pauseTime);
        }
    }

    private void StartHumveeAgain()
    {
        if (splineMove)
        {
            splineMove.Resume();
            enemyController.StopFiring();
        }
    }
}
