using UnityEngine;

public class class_of_trans : MonoBehaviour {

	/// <summary>
	/// Spawn points, handed out in turn by enemy_spawner.
	/// </summary>
	public Transform[] trasn;

}
