/*
 * Runs one air strike pass. It places itself 50 units behind the player, faces the player and
 * plays the strike sound. After 1.5 seconds it flies 40 units per second toward a point 150 units
 * past the player, and on its first move it sends kill messages to all tagged enemies. The object
 * is destroyed after 8 seconds whether or not a player was found.
 */
using UnityEngine;
using System.Collections;

public class air_strike_movement : MonoBehaviour {
	
	Transform player_trans;
	Vector3 start_pos, final_pos;
	bool can_move;
	bool call_destruction;
	
	
	// Use this for initialization
	void Start () {
		if(GameObject.FindGameObjectWithTag("Player"))
		{
			player_trans = GameObject.FindGameObjectWithTag("Player").transform;
			// The path is 200 units long, so at 40 units per second the flight takes 5 s and ends
			// about 6.5 s after Start, before the 8 s destroy.
			start_pos = player_trans.position - transform.InverseTransformDirection(Vector3.forward) * 50;
			final_pos = player_trans.position + transform.InverseTransformDirection(Vector3.forward) * 150;
			transform.position = start_pos;
			
			transform.LookAt(player_trans.position);
			
			if(Camera.main != null)
			{
				Camera.main.SendMessage("play_air_strike_sound");
			}
			Invoke("make_runable", 1.5f);
			
			Destroy(this.gameObject, 8);
		}else
		{
			Debug.Log("Player not found");
			Destroy(this.gameObject, 8);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!can_move)
				return;
		if(player_trans!=null)
		{
		    transform.position = Vector3.MoveTowards(transform.position, final_pos, 40 * Time.deltaTime);	
			
			// call_destruction makes sure the sweep coroutine starts only once, even though Update
			// keeps running.
			if(!call_destruction)
			{
				call_destruction = true;
				StartCoroutine(destroy_all_enemies());
			}
				
		}
		
	}
	
	public void make_runable()
	{
		can_move = true;
	}
	
	public IEnumerator destroy_all_enemies()
	{
		// Soldiers are messaged one every 0.1 s, so 20 soldiers take 2 s. The coroutine stops when
		// this object is destroyed, which would cut off a very long sweep.
		GameObject[] enemy_soldiers = GameObject.FindGameObjectsWithTag("enemy_soldier");
		if(enemy_soldiers.Length > 0)
		{
			foreach(GameObject enemy_obj in enemy_soldiers)
			{
				// A soldier destroyed during an earlier wait is skipped.
				if(enemy_obj != null)
				{
				    enemy_obj.SendMessage("die_with_air_strike");
				}
				
				yield return new WaitForSeconds(0.1f);
			}	
		}
		
		
		GameObject[] enemy_infantry = GameObject.FindGameObjectsWithTag("Enemy");
		if(enemy_infantry.Length > 0)
		{
			foreach(GameObject cur_enemy_infantry in enemy_infantry)
			{
				// Enemy and smallEnemy objects get 1000 damage all at once, and
				// DontRequireReceiver lets objects without a damage method pass silently.
				cur_enemy_infantry.SendMessage("damage",1000,SendMessageOptions.DontRequireReceiver);
			}
		}
		GameObject[] small = GameObject.FindGameObjectsWithTag("smallEnemy");
		if(small.Length > 0)
		{
			foreach(GameObject small_soldiers in small)
			{
				small_soldiers.SendMessage("damage",1000,SendMessageOptions.DontRequireReceiver);
			}
			
		}
		
	}
	
}
