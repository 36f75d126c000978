/*
 * Shows the level-complete screen: enabling it reads the level number from GameManager and calls
 * GameEnded(true). GameEnded tallies enemy counts and coin rewards into the Text fields, pays the
 * store, unlocks the next stage, and then grants one-time milestone rewards tracked in
 * PlayerPrefs. NextPress then loads the city scene with a random level selected.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelCompleteUi : BaseUi
{
    bool is_game_ended;
    
    bool game_status;
    
    int level_no;
    int reward_selected;
    int soldier_killed;
    int infantry_units_killed;
    int heli_destroyed;
    int total_coins;
    public Text soldierKilledCount;
    public Text infantryKilledCount;
    public Text heliKilledCount;
    public Text soldierReward;
    public Text infantryReward;
    public Text heliReward;
    public Text totalReward;
    // Use this for initialization
    void Start()
    {
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnGameComplete();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void NextPress()
    {
        // Random.Range with int arguments excludes the upper bound, so this picks a level from 1
        // to 9.
        GameController.Instance.SelectedLevel = Random.Range(1, 10);
        print("GameController.Instance.SelectedLevel = Random.Range(1,10);" + GameController.Instance.SelectedLevel);
        GameController.Instance.soundController.PlayButtonClick();
        Application.LoadLevel("Env 1 city");
    }
    void OnEnable()
    {
        level_no = GameManager.level_no;
        GameEnded(true);
    }
    public void GameEnded(bool status)
    {
        // is_game_ended is only ever set to true, so a second enable of the same instance changes
        // nothing.
        if (!is_game_ended)
        {
            is_game_ended = true;

            game_status = status;
            calculate_scores();
            // "reward_value" steps from 0 to 4, and each step advances only on its own level (3,
            // 5, 7, 8), so rewards come in order; for example, completing level 5 while the value
            // is still 0 gives nothing.
            int coin_flag = PlayerPrefs.GetInt("reward_value", 0);
            if (coin_flag == 0 && level_no == 3)
            {
                reward_selected = 1;
                coin_flag++; PlayerPrefs.SetInt("reward_value", coin_flag);
                // GetInt returns 0 when the key has never been saved.
                int coins = PlayerPrefs.GetInt("total_coins");
                coins += 1000;
                PlayerPrefs.SetInt("total_coins", coins);
            }
			else if (coin_flag == 1 && level_no == 5)
			{
				reward_selected = 2;
				coin_flag++; PlayerPrefs.SetInt("reward_value", coin_flag);
				PlayerPrefs.SetInt("shield_1", 1);
				PlayerPrefs.SetInt("armour_selected", 1);
			}
			else if (coin_flag == 2 && level_no == 7)
			{
				reward_selected = 3;
				coin_flag++; PlayerPrefs.SetInt("reward_value", coin_flag);
				// Level 7 takes back the shield granted at level 5 and adds one air strike in its
				// place.
				PlayerPrefs.SetInt("shield_1", 0);
				PlayerPrefs.SetInt("armour_selected", 0);
				int air_strike_count = PlayerPrefs.GetInt("air_strike_count");
				air_strike_count++;
				PlayerPrefs.SetInt("air_strike_count", air_strike_count);
			}
			else if (coin_flag == 3 && level_no == 8)
			{
				reward_selected = 4;
				coin_flag++; PlayerPrefs.SetInt("reward_value", coin_flag);
				int medic_count = PlayerPrefs.GetInt("medic_pack_count");
				medic_count += 3;
				PlayerPrefs.SetInt("medic_pack_count", medic_count);
			}
			else { }
			// Clears the failure streak that LevelFailUi counts, so any completion resets it.
			PlayerPrefs.SetInt ("consecutive_fail", 0);
        }
    }
    public void calculate_scores()
    {
        // The counts come from the current level's configured enemy numbers. Soldiers are whatever
        // remains of the total; for example, 20 total with 4 tanks and 2 helis gives 14.
        infantry_units_killed = GameController.Instance.gameSceneController.currentLevelMeta.tankParams.enemiesCount;
        heli_destroyed = GameController.Instance.gameSceneController.currentLevelMeta.HeliParams.enemiesCount;
        soldier_killed = GameController.Instance.gameSceneController.currentLevelMeta.totalEnemies
                            - (infantry_units_killed + heli_destroyed);
        // For that example: 14×5 + 4×10 + 2×15 = 140 coins.
        total_coins = (soldier_killed * 5) + (infantry_units_killed * 10) + (heli_destroyed * 15);

        // Concatenating with string.Empty turns the int into its text.
        soldierKilledCount.text = string.Empty+soldier_killed;
        infantryKilledCount.text = string.Empty+infantry_units_killed;
        heliKilledCount.text = string.Empty+heli_destroyed;

        soldierReward.text =string.Empty+soldier_killed*5;
        infantryReward.text =string.Empty+infantry_units_killed*10;
        heliReward.text =string.Empty+heli_destroyed*15;

        totalReward.text =string.Empty+total_coins;

        // Cash receives the computed total, while coins always go up by a flat 10.
        GameController.Instance.storeManager.addCash(total_coins);
        GameController.Instance.storeManager.addCoins(10);

        GameController.Instance.UnlockNextStage();
    }
}
