// Stand-in for the ad service's manager: it shows no ads and only logs each event it hears.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void OnMainMenuButton() { Debug.Log("AdsManager: OnMainMenuButton"); }
    public void OnReplayButton() { Debug.Log("AdsManager: OnReplayButton"); }
    public void OnGameComplete() { Debug.Log("AdsManager: OnGameComplete"); }
    public void OnGameFail() { Debug.Log("AdsManager: OnGameFail"); }
    public void OnGamePause() { Debug.Log("AdsManager: OnGamePause"); }
    public void OnLoadingGameplay() { Debug.Log("AdsManager: OnLoadingGameplay"); }
}
