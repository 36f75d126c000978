using UnityEngine;

public class MB_Example : MonoBehaviour 
{
	public MB2_MeshBaker meshbaker;
	public GameObject[] objsToCombine;
	
	// Use this for initialization
	void Start () 
	{
		meshbaker.AddDeleteGameObjects (objsToCombine, null);
		meshbaker.Apply();
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		//call this to move vertices and uvs of non-static objects
		meshbaker.UpdateGameObjects (objsToCombine, true, true, true, true);
		meshbaker.Apply (false);
	}
}
