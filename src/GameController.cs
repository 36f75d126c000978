using UnityEngine;

/// <summary>
/// Links the scene's controllers, each of which registers itself here, and keeps the selected level.
/// </summary>
public class GameController : Singleton<GameController>
{
    public GamePlayUiController uiController;
    public EnemiesPullingHandling enemiesPulling;
    public GameSceneController gameSceneController;
    public StoreManager storeManager;
    public SoundController soundController;
    public bool canTouch;

    /// <summary>
    /// The same value as GameManager.level_no, which the level scripts read.
    /// </summary>
    public int SelectedLevel
    {
        get { return GameManager.level_no; }
        set { GameManager.level_no = value; }
    }

    public void UnlockNextStage()
    {
        PlayerPrefs.SetInt("level_unlocked_" + (SelectedLevel + 1), 1);
    }
}
