/*
 * Moves one coordinate (axis 0, 1 or 2) between -5 and 5 over time, while the other two stay at 5.
 */
using UnityEngine;

public class MB_ExampleMover : MonoBehaviour 
{
	public int axis = 0;
	
	void Update () 
	{
		Vector3 pos = new Vector3 (5f, 5f, 5f);
		pos[axis] *= Mathf.Sin (Time.time);
		transform.position = pos;
	}
}
