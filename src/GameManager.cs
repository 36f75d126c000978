/*
 * Tracks the outcome of one level through static counters that Start resets and that other scripts
 * change: soldier deaths increment soldier_killed, and the spawner sets waves_completed. Once
 * waves_completed is true, Update checks every sixth frame whether no objects tagged enemy_soldier
 * remain and the humvee and heli counters meet their thresholds, and if so records a win.
 * player_dead records a loss instead, and both paths reach call_game_end, which reports
 * is_game_status to the UI controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	public static int level_no;
	public static int humvee_destroyed;
	public static int heli_destroyed;
	public static int soldier_killed;
	public static bool waves_completed;

	int counter;

    public bool isLoadThisLevel;
    public int missionNo;
    public int LevelNo;

	bool is_game_end;

	int max_humvee;
	int max_heli;

	bool game_end_called; //to check weather the end screen is called or not

	[HideInInspector]
	public bool is_game_status;




    public GamePlayUiController uiController;

    // Use this for initialization
    void Awake()
	{
        print("Leve no is : " + level_no);
    }

    void Start () {
		humvee_destroyed = 0;
		heli_destroyed = 0;
		soldier_killed = 0;
		waves_completed = false;
		is_game_end = false;

		Debug.Log ("Gamemanager " + level_no);
	}
	
	// Update is called once per frame
	void Update () {
        
        if (is_game_end)
            return;
        
		if (!waves_completed || is_game_end)
			return;

		counter++;
		// The scene search for tagged soldiers runs only every sixth frame. At 60 fps that is ten
		// checks a second.
		if (counter >= 6) {
			counter = 0;
			GameObject[] enemies = GameObject.FindGameObjectsWithTag ("enemy_soldier");
			if (enemies.Length <= 0 && (humvee_destroyed >= max_humvee) && heli_destroyed >= max_heli ) { 
				is_game_end = true;
				is_game_status = true;
				Debug.Log ("user has won the game");

				call_game_end (); //to show the level end screen
			}

		}
	}

	public void call_game_end()
	{
        // game_end_called makes GameEnded reach the UI once, even if a win and player_dead both
        // fire.
        if (!game_end_called)
        {
            game_end_called = true;
            this.uiController.GameEnded(is_game_status);
        }
	}

	public void player_dead()
	{
		is_game_status = false;
		call_game_end ();
	}
}
