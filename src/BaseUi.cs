/*
 * Button handlers that leave or restart a level: each first sets Time.timeScale back to 1 so a
 * paused game runs again, then loads a scene and notifies AdsManager when one exists.
 */
using UnityEngine;

public class BaseUi : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Home()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnMainMenuButton();
        }
    }

    public void Replay()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnReplayButton();
        }
    }

    public void Resume()
    {
        Time.timeScale = 1;
    }

}
