/*
 * Turns on one of three assigned objects, chosen by the action string from a button; unknown
 * strings do nothing.
 */
using UnityEngine;

public class DemoSceneAnimations : MonoBehaviour {

	public GameObject LevelComplete;
	public GameObject objective;
	public GameObject gift;


	public void OnButtonClick(string doAction) {
		
		switch (doAction) 
		{
			
			case "LevelComplete":         
			LevelComplete.SetActive(true);
			// Calls any method named Awake on the object's components again, with no error if none
			// has one.
			LevelComplete.SendMessage ("Awake",SendMessageOptions.DontRequireReceiver);
			break;

			case "objective":         
			objective.SetActive(true);
			break;

			case "gift":         
			gift.SetActive(true);
			break;
		}
	}
}
