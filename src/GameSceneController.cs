using UnityEngine;

/// <summary>
/// Starts the selected level and counts its kills, releasing the next wave of each kind.
/// </summary>
public class GameSceneController : MonoBehaviour
{
    public LevelOrganiser currentLevelMeta;
    public MissionHandler missionHandler;
    public GameManager gameManager;
    public Transform player;

    int enemiesKilled;
    int tanksKilled;
    int helisKilled;

    /// <summary>
    /// Levels wait inactive in the scene; the chosen one is activated here, before
    /// EnemiesPullingHandling.Start reads it.
    /// </summary>
    void Awake()
    {
        Singleton<GameController>.Instance.gameSceneController = this;

        if (gameManager.isLoadThisLevel)
        {
            currentLevelMeta = missionHandler.missionArray[gameManager.missionNo].levelsArray[gameManager.LevelNo];
        }
        else
        {
            // Levels count 1, 2, ... through the missions in order; level 0 is read as 1.
            int level = Singleton<GameController>.Instance.SelectedLevel;
            if (level == 0)
                level = 1;
            foreach (MissionOrganiser mission in missionHandler.missionArray)
            {
                if (level <= mission.levelsArray.Count)
                {
                    currentLevelMeta = mission.levelsArray[level - 1];
                    break;
                }
                level -= mission.levelsArray.Count;
            }
        }
        currentLevelMeta.gameObject.SetActive(true);
    }

    void Start()
    {
        currentLevelMeta.setRandomPlayerPosition(player);
        currentLevelMeta.InitEnemies();
        ShowRemaining();
    }

    /// <summary>
    /// Type 0 is a soldier, 1 a tank and 2 a heli. The n-th tank or heli killed, counting from 0,
    /// releases wave n of its kind while n lies within enemiesInWaveArray.
    /// </summary>
    public void IncrementEnemiesCountWithType(int type)
    {
        enemiesKilled++;
        ShowRemaining();

        switch (type)
        {
            case 0:
                currentLevelMeta.StartCoroutine(currentLevelMeta.generateEnemiesWaveStatic());
                break;

            case 1:
                if (tanksKilled < currentLevelMeta.tankParams.enemiesInWaveArray.Length)
                {
                    currentLevelMeta.StartCoroutine(currentLevelMeta.generateTankWave(tanksKilled));
                }
                tanksKilled++;
                break;

            case 2:
                if (helisKilled < currentLevelMeta.HeliParams.enemiesInWaveArray.Length)
                {
                    currentLevelMeta.StartCoroutine(currentLevelMeta.generateHeliWave(helisKilled));
                }
                helisKilled++;
                break;
        }
    }

    void ShowRemaining()
    {
        Singleton<GameController>.Instance.uiController.ShowRemainingEnemies(currentLevelMeta.totalEnemies - enemiesKilled, currentLevelMeta.totalEnemies);
    }
}
