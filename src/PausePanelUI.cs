/*
 * Pause panel that notifies the ads manager when shown; ResumePress calls the inherited Resume,
 * restores the crosshair and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class PausePanelUI : BaseUi {

    public InGameGUI inGameUi;
    void OnEnable()
	{
		if (AdsManager.Instance != null) 
		{
			AdsManager.Instance.OnGamePause();
		}
	}
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ResumePress()
    {
        Resume();
        inGameUi.ShowCrossHair(true);
        this.gameObject.SetActive(false);
    }
}
