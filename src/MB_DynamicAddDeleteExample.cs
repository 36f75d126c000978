/*
 * Spawns a 25 by 25 grid of prefab copies 9 units apart and bakes all of them into one combined
 * mesh. It then loops forever, every 1.5 seconds alternately removing and re-adding every third
 * object in the bake.
 */
using UnityEngine;
using DigitalOpus.MB.Core;
using System.Collections;
using System.Collections.Generic;

public class MB_DynamicAddDeleteExample : MonoBehaviour {
	public GameObject prefab;
	MB2_MeshBaker mbd;
	GameObject[] objs;
	List<GameObject> objsInCombined = new List<GameObject>();

	// Use this for initialization
	void Start () 
	{
		mbd = GetComponent<MB2_MeshBaker> ();

		int n = 25;
		GameObject[] objsToCombine = new GameObject[n * n];
		for (int i = 0; i < n; i++ )
		{
			for ( int j = 0; j < n; j++ )
			{
				GameObject go = Instantiate<GameObject>(prefab);
				// The child that carries the MeshRenderer is what gets combined, not the prefab
				// root.
				objsToCombine[i * n + j] = go.GetComponentInChildren<MeshRenderer>().gameObject;
				go.transform.position = new Vector3(i * 9f, 0f, j * 9f);
				// Picks indexes 0, 3, 6 and so on up to 624, which is 209 objects.
				if ((i*n+j) % 3 == 0) objsInCombined.Add(objsToCombine[i * n + j]);
			}
		}

		mbd.AddDeleteGameObjects (objsToCombine, null);
		mbd.Apply ();

		objs = objsInCombined.ToArray();
		StartCoroutine( largeNumber() );
	}

	IEnumerator largeNumber()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.5f);
			// Removing and applying takes these objects out of the combined mesh; the add below
			// puts them back.
			mbd.AddDeleteGameObjects(null, objs);
			mbd.Apply(true, true, true, true, true);
			yield return new WaitForSeconds(1.5f);
			mbd.AddDeleteGameObjects(objs, null);
			mbd.Apply(true, true, true, true, true);
		}
	}
}
