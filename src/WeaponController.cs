/*
 * Switches between two weapons and fires them. weapon_models holds display objects, where index 2
 * is an extra model shown only together with weapon 1, and WeaponLists holds the WeaponLauncher
 * objects fired by index. Each frame, once InGameGUI is in normal mode and allows firing, a ray
 * from screen centre turns the crosshair red over enemies. Holding F fires, and G cycles weapons
 * the same way as the ChangeWeapon button, which also updates the UI sprite and crosshair
 * visibility.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{

	public GameObject[] weapon_models;
	public GameObject[] WeaponLists;

	public int CurrentWeapon;
	private GUITexture fire_btn, change_weapon;
	InGameGUI gui_script;
	bool delay_in_start;
	float screen_width_mid, screen_height_mid;
	Vector3 raycasting_screen_vector;
	[HideInInspector]
	public bool play_anim;
	public Texture2D[] change_btn_texs;

	public  GamePlayUiController uiController;

	void Start()
	{
		CurrentWeapon = 1;
		// The loop turns off every model except weapon 1, including index 2, so the check below
		// turns index 2 back on.
		foreach (GameObject w in weapon_models)
		{
			if (w == weapon_models[CurrentWeapon])
            {
				weapon_models[CurrentWeapon].SetActive(true);
            }
			else
            {
				w.SetActive(false);
            }
		}

		if (CurrentWeapon == 1)
		{
			weapon_models[2].SetActive(true);
		}
		play_anim = false;

		if (GameObject.FindGameObjectWithTag("ingamegui"))
			gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();

		delay_in_start = true;

		// Integer division happens before the value is stored as a float, so an odd width of 1921
		// gives 960.
		screen_width_mid = Screen.width / 2;
		screen_height_mid = Screen.height / 2;
		raycasting_screen_vector = new Vector3(screen_width_mid, screen_height_mid, 0);
	}

	void Update()
	{
        if (gui_script != null)
		{
			// Aiming, firing and switching all wait until the GUI is in normal mode and has allowed
			// firing.
			if (gui_script.Mode != GameMode.Normal || !gui_script.can_fire)
				return;
		}

		if (CurrentWeapon == 1 && gui_script != null)
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(raycasting_screen_vector);
			// Only hits within 1500 units are counted. A miss, or a hit on anything not tagged as
			// an enemy, clears the red crosshair.
			if (Physics.Raycast(ray.origin, ray.direction * 1000, out hit, 1500))
			{
                if (hit.collider.CompareTag("Enemy") || hit.collider.CompareTag("enemy_soldier"))
				{
					gui_script.red_cross_hair = true;
				}
				else
				{
					gui_script.red_cross_hair = false;
				}
			}
			else
			{
				gui_script.red_cross_hair = false;
			}
		}


		// GetKey is true on every frame the key is held, so Shoot is called each frame, and any
		// fire-rate limit has to come from the launcher.
		if (Input.GetKey(KeyCode.F))
		{
			LaunchWeapon();
		}

		if(Input.GetKeyDown(KeyCode.G))
        {
			//hide the current weapon
			weapon_models[CurrentWeapon].SetActive(false);
			//change it to the next weapon 
			CurrentWeapon += 1;
			// Only indices 0 and 1 are cycled: 0 goes to 1, and 1 goes to 2, which wraps to 0.
			if(CurrentWeapon >= 2)
            {
				CurrentWeapon = 0;
            }
			weapon_models[CurrentWeapon].SetActive(true);
			weapon_models[2].SetActive(CurrentWeapon == 1);

			//change sprite of changer button
			uiController.ChangeBtnSprite(CurrentWeapon);

			if (CurrentWeapon == 1 && gui_script != null)
			{
				gui_script.should_show_crosshair = true;
			}
			else if (CurrentWeapon == 0 && gui_script != null)
			{
				gui_script.should_show_crosshair = false;
			}
		}
	}

    public void LaunchWeapon(int index)
    {
        // index becomes CurrentWeapon before the range check, so an out-of-range index still
        // changes it while nothing fires.
        CurrentWeapon = index;
        if (CurrentWeapon < WeaponLists.Length && WeaponLists[index] != null)
        {
	        WeaponLists[index].GetComponent<WeaponLauncher>().Shoot();
        }
    }

    public void LaunchWeapon()
    {
	    if (CurrentWeapon < WeaponLists.Length && WeaponLists[CurrentWeapon] != null)
	    {
		    WeaponLists[CurrentWeapon].GetComponent<WeaponLauncher>().Shoot();
	    }
    }

    public void ShootFromMG(bool isShoot)
    {
	    if (CurrentWeapon < WeaponLists.Length && WeaponLists[CurrentWeapon] != null)
	    {
		    // The guard tests CurrentWeapon, but the launcher that fires is chosen by isShoot
		    // alone, as slot 1 or 2.
		    if(isShoot)
		    {
			    // that is for shooting, so player shoots with weapon 1 
				    WeaponLists[1].GetComponent<WeaponLauncher>().Shoot();
			    
		    }
		    else
		    {
			    // that is just for passing the animation to the gun 
			    WeaponLists[2].GetComponent<WeaponLauncher>().Shoot();

			    
		    }
		 
	    }
    }


	public void finish_delay()
	{
		delay_in_start = false;
	}

	//some buttons
	public void ChangeWeapon()
	{
		//hide the current weapon
		weapon_models[CurrentWeapon].SetActive(false);
		//change it to the next weapon 
		CurrentWeapon += 1;
		if (CurrentWeapon >= 2)
		{
			CurrentWeapon = 0;
		}
		weapon_models[CurrentWeapon].SetActive(true);

		// Index 2 is shown exactly when weapon 1 is current, matching the G key path in Update.
		if (CurrentWeapon == 0)
		{
			weapon_models[2].SetActive(false);

		}else if(CurrentWeapon == 1)
        {
			weapon_models[2].SetActive(true);
		}
		//change sprite of changer button
		uiController.ChangeBtnSprite(CurrentWeapon);

		if (CurrentWeapon == 1 && gui_script != null)
		{
			gui_script.should_show_crosshair = true;
		}
		else if (CurrentWeapon == 0 && gui_script != null)
		{
			gui_script.should_show_crosshair = false;
		}
	}


}
