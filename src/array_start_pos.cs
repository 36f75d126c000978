using UnityEngine;

public class array_start_pos : MonoBehaviour {

	/// <summary>
	/// Soldier spawn points; the spawner cycles through them in order.
	/// </summary>
	public Transform[] array_enemy_pos;
	public int[] level_elements;
	// Use this for initialization
	void Start () {
	
	}
	
}
