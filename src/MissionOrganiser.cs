using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds a mission's levels in editor order.
/// </summary>
public class MissionOrganiser : MonoBehaviour {

    public List<LevelOrganiser> levelsArray;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
