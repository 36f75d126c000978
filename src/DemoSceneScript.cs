/*
 * Slides GUIAnimFREE bars in and out according to the action string passed from a button, moving
 * each bar together with its children.
 */
using UnityEngine;

public class DemoSceneScript : MonoBehaviour {

	public GUIAnimFREE leftbar;
	public GUIAnimFREE rightbar;
	public GUIAnimFREE settingBar;
	public GUIAnimFREE menuBar;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnButtonClick(string doAction) {
		
		switch (doAction) 
		{
			
			// Left and right are paired, so showing one side bar always moves the other out.
			case "left":         
			leftbar.MoveIn(GUIAnimSystemFREE.eGUIMove.SelfAndChildren);
			rightbar.MoveOut(GUIAnimSystemFREE.eGUIMove.SelfAndChildren);
			break;

			case "right":         
			rightbar.MoveIn(GUIAnimSystemFREE.eGUIMove.SelfAndChildren);
			leftbar.MoveOut(GUIAnimSystemFREE.eGUIMove.SelfAndChildren);
			break;

			// The settings bar is shown by "down" and hidden by "closeSetting"; "up" only moves
			// the menu bar in, because no case here moves it out.
			case "down":         
			settingBar.MoveIn(GUIAnimSystemFREE.eGUIMove.SelfAndChildren);
			break;

			case "closeSetting":         
			settingBar.MoveOut(GUIAnimSystemFREE.eGUIMove.SelfAndChildren);
			break;

			case "up":         
			menuBar.MoveIn(GUIAnimSystemFREE.eGUIMove.SelfAndChildren);
			break;
		}
	}
}
