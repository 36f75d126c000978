using UnityEngine;

public class barelExplosion : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Any collider named "camera" within 15 units stops animating and is pitched to -60
		// degrees. Only its Collider component is destroyed.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position,15.0f);
		foreach(Collider other in hitColliders)
		{
			if(other.name.Equals("camera"))
			{
				other.GetComponent<Animation>().enabled = false;
				other.transform.rotation = Quaternion.Euler(-60, 0, 0);
				Destroy(other);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
