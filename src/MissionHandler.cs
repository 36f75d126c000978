using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the list of missions set up in the editor.
/// </summary>
public class MissionHandler : MonoBehaviour {

    public List<MissionOrganiser> missionArray;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
