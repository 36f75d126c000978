using UnityEngine;

public class dest_positions : MonoBehaviour {

    /// <summary>
    /// Destination slots, indexed by the spawn id each soldier receives.
    /// </summary>
    public Transform[] dest_pos;

	// Use this for initialization
	void Start () {
	
	}
	
}
