/*
 * Holds the in-game HUD state. OnGUI draws a 50x50 crosshair at screen centre, red while
 * WeaponController's raycast sets red_cross_hair. can_fire gates firing and is set 0.3 s after
 * StartMineGame. The rocket count is kept in PlayerPrefs under "saved_missiles". Start snapshots
 * that count, and refresh_values later compares the stored value with the snapshot to send rockets
 * to the launcher through SendMessage.
 */
using UnityEngine;
using System.Collections;

public class InGameGUI : MonoBehaviour
{

	int player_health;
	[HideInInspector]
	public GameObject rocket_launcher_obj;

	
	store_item_controller store_controller;
	int shield_value;

	int last_saved_missile_count;
	public int total_level_rockets;

	int store_random_help_index;


	[HideInInspector]
	public int Mode;
	public int rocket_remaining;



	[HideInInspector]
	public bool should_show_crosshair,red_cross_hair;
	[HideInInspector]
	public bool can_fire;
	public Texture2D crosshair, red_crosshair_tex;
	public Rect crosshairR;
	bool is_gift;

	GameObject ads_obj;

	int reward_selected;
	bool is_show_reward;
	bool once_flag;
	bool flag_inc_once;
	public MouseLook mouseLooking;
	void Awake()
	{
		Mode = GameMode.Normal;
		player_health = 100;
		should_show_crosshair = false;

	}

	void Start ()
	{
		total_level_rockets = enemy_spawner.max_rockets;
		store_controller = GameObject.FindGameObjectWithTag("air_strike_controller").GetComponent<store_item_controller>();
		last_saved_missile_count = PlayerPrefs.GetInt("saved_missiles",0);

		can_fire = false;
		red_cross_hair = false;
		// On a 1920x1080 screen the rect starts at (935, 515) and is 50x50.
		crosshairR = new Rect((Screen.width / 2) - 25, (Screen.height / 2) - 25, 50, 50);
	}

	void OnGUI()
	{
		if(should_show_crosshair)
		{
			if(!red_cross_hair)
			{
			    GUI.DrawTexture(crosshairR, crosshair);
			}else
			{
				GUI.DrawTexture(crosshairR, red_crosshair_tex);
			}
		}
	}

	public void check_for_rockets()
	{
		// Writes the smaller of rocket_remaining and the stored count, so the saved value can only
		// stay or drop. For example, with 5 stored, 3 remaining saves 3, while 8 remaining leaves
		// 5.
		int saved_missile_in_store = PlayerPrefs.GetInt("saved_missiles",0);
		if(rocket_remaining > saved_missile_in_store)
		{
			PlayerPrefs.SetInt("saved_missiles", saved_missile_in_store);
		}else
		{
			PlayerPrefs.SetInt("saved_missiles", rocket_remaining);
		}
	}


	public void set_items_gui_values(int air_strike_value, int medic_pack_value, int shield_count_value)
	{

	}

	public void start_play()
	{
		// timeScale carries across scene loads, so it is reset to 1 here or a paused value would
		// stay in effect after the reload.
		Time.timeScale = 1.0f;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void refresh_values()
	{
		store_controller.calculate_variable_values();
		int recently_saved_rockets = PlayerPrefs.GetInt("saved_missiles",0);
		// The snapshot is taken once in Start. If it was 2 and the store now holds 5, the launcher
		// gets 3. If the count has not grown, the launcher gets the snapshot value of 2 instead.
		if((recently_saved_rockets - last_saved_missile_count) > 0 && rocket_launcher_obj != null)
		{
			int pre_pack_rockets_incre_count = recently_saved_rockets - last_saved_missile_count;
			print(pre_pack_rockets_incre_count);
			rocket_launcher_obj.SendMessage("increase_rockets",pre_pack_rockets_incre_count);
		}else if(rocket_launcher_obj != null)
		{
			rocket_launcher_obj.SendMessage("increase_rockets", last_saved_missile_count);
		}
		
	}

    public IEnumerator permit_to_fire()
    {
        yield return new WaitForSeconds(0.3f);
        can_fire = true;
    }
    public void StartMineGame()
    {
        StartCoroutine(permit_to_fire());
        Mode = GameMode.Normal;
    }

	public void show_ads()
	{
		if(ads_obj != null)
		{
			ads_obj.SendMessage("ShowInterstitial");
		}
	}

	public void check_is_heyzap_avail()
	{

	}

	public void ShowInterstatialAd()
	{
		
	}

	public void GameIsEnded()
	{
		should_show_crosshair = false;
		mouseLooking.enabled = false;
	}

	public void ShowCrossHair(bool isShow)
	{
		if (isShow)
		{
			// The crosshair is shown only for weapon index 1. If mouseLooking's object has no
			// WeaponController, the flag is left as it was.
			WeaponController wC =  mouseLooking.GetComponent<WeaponController>();
			if (wC != null)
			{
				if (wC.CurrentWeapon == 1)
				{
					should_show_crosshair = true;
				}
				else
				{
					should_show_crosshair = false;
				}
			}

		}
		else
		{
			should_show_crosshair = false;
		}
	}
	
}
