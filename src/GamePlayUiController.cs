/*
 * Drives the in-level HUD. It freezes the game behind a tap-to-play panel on enable, fires the
 * machine gun on a timer while the shoot button is held, and shows counts for medi packs, air
 * strikes, missiles and armour read from GameController's storeManager. Consumable buttons spend
 * stock through storeManager and refresh their text, or pause and open a store prompt when nothing
 * is left. Missiles combine a per-level allowance with saved stock and spend the level allowance
 * first. It registers itself as GameController's uiController, so other code can report health,
 * armour, hits and the end of the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayUiController : MonoBehaviour
{
    public GameObject pausePanel;

    public GameObject levelUpPanel;

    public GameObject levelFailPanel;

    public WeaponController weaponController;

    public Image ChangeWeaponImage;

    public Sprite[] change_btn_texs;

    public Text healthText;

    public Text mediText;
    public Text airStrikeText;
    public Text missileText;

    int  shield_value;
    public player_damage_controller playerDamageController;
    bool isShoot;
    float currentTime;
    public InGameGUI inGameGUi;

    public GameObject armourHealthBar;
    public GameObject armourBtn;
    public Image armourhealthBarImage;
    public Image hitEffect;
    bool isStartHitEffect;

    public GameObject tapToPlayPanel;
    public Text missionNoText;

    /// <summary>
    /// Minimum seconds between machine-gun shots while fire is held; 0.15 gives at most about 6.7
    /// shots per second, and fewer when frames are slower.
    /// </summary>
    float nextTime = 0.15f;

    bool isLeft;

    public Slider sliderSensitivity;
    MouseLook usedMouseLook;

    public GameObject jet;

    /// <summary>
    /// totalMissile is kept equal to levelMissile plus savedMissile by SetTotalMissiles and by
    /// RLShoot; only savedMissile is backed by the store.
    /// </summary>
    int levelMissile;
    int savedMissile;
    int totalMissile;
    public GameObject mgBtn;
    public GameObject rlBtn;
    public GameObject storePopUp;
    public GameObject storeObj;
    public GameObject genericPopUp;
    public Text genericTitle;
    public Text genericDesc;
    public Text remainingEnemiesText;


    int player_health = 100;

    /// <summary>
    /// Time.timeScale 0 freezes gameplay until TapToPlay sets it back to 1; the registration lets
    /// GameController reach this HUD.
    /// </summary>
    void OnEnable()
    {
        missionNoText.text = "" + Singleton<GameController>.Instance.SelectedLevel;
        tapToPlayPanel.SetActive(true);
        Time.timeScale = 0;
        Singleton<GameController>.Instance.uiController = this;
    }

    public void TapToPlay()
    {
        tapToPlayPanel.SetActive(false);
        inGameGUi.StartMineGame();
        inGameGUi.ShowCrossHair(true);
        Time.timeScale = 1;
    }

    public void OnSliderValueChange()
    {
        // Stored in PlayerPrefs so the chosen sensitivity persists between sessions.
        PlayerPrefs.SetFloat("sensitivityValue", sliderSensitivity.value);
        if(usedMouseLook)
        {
        }
        
    }

    // Use this for initialization
    void Start ()
    {
        currentTime = Time.time;


        UpdateAllUI();
        ChangeWeaponStatus(true);

        // Unparenting keeps the object's world position but stops it following its former parent;
        // its world rotation is then reset to identity.
        playerDamageController.transform.parent = null;
        playerDamageController.transform.rotation = Quaternion.identity;
    }

    // Update is called once per frame
    void Update ()
    {
        

        // A shot fires only while held and once nextTime has passed since the last one; each shot
        // flips isLeft, so the barrels alternate.
        if (isShoot && Time.time > currentTime + nextTime)
        {
            currentTime = Time.time;
            isLeft = !isLeft;
            weaponController.ShootFromMG(isLeft);
        }

        if (isStartHitEffect)
        {
            
                // Alpha moves toward 0 at 1.5 per second, so a full overlay clears in about 0.67
                // s; MoveTowards lands exactly on 0, which lets the equality check end the effect.
                hitEffect.color = new Color(1.0f, 1.0f, 1.0f, Mathf.MoveTowards(hitEffect.color.a, 0.0f, Time.deltaTime * 1.5f));
                if(hitEffect.color.a == 0)
                {
                    isStartHitEffect = false;
                    // Alpha goes back to opaque before hiding, so the next ShowHitEffect starts at
                    // full strength.
                    hitEffect.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    hitEffect.gameObject.SetActive(false);
                }
            
            
        }
        
    }

    public void PressDown()
    {
        Singleton<GameController>.Instance.canTouch = true;
    }

    public void PressUp()
    {
        Singleton<GameController>.Instance.canTouch = false; 
    }

    public void health_changes(int overall_damage)
    {
        // Turns total damage into displayed health: damage 30 shows 70; damage -20 gives 120,
        // split into health 100 and shield_value 20; damage 150 clamps to 0.
        player_health = 100 - overall_damage;

        shield_value = 0;

        if(player_health > 100)
        {
            shield_value = player_health - 100;
            player_health = 100;
        }

        if(player_health < 0 )
        {
            player_health = 0;
        }

        healthText.text = "" + (player_health);


    }

    public void PausePress()
    {
        pausePanel.SetActive(true);
        Time.timeScale = 0;
        inGameGUi.ShowCrossHair(false);
    }

    public void Shoot(bool isPress)
    {
        // Only records the held state; Update fires the actual shots.
        isShoot = isPress;

        playerDamageController.PlayCameraAnimation(isShoot);
    }

    public void RLShoot()
    {
        // Level missiles go first, and only saved ones are removed from the store. Example: level
        // 2, saved 3: two shots use the level allowance, the third calls GiveMissile(-1) and
        // leaves saved at 2.
        if (totalMissile > 0)
        {
            weaponController.LaunchWeapon();

            totalMissile--;
            if(levelMissile > 0)
            {
                levelMissile--;
            }
            else
            {
                savedMissile--;
                Singleton<GameController>.Instance.storeManager.GiveMissile(-1);

            }
            missileText.text = "" + totalMissile;
        }
        else
        {
            OpenStorePopUp();
        }
        
    }

    public void ChangeWeapon()
    {
        weaponController.ChangeWeapon();
    }
    public void ChangeBtnSprite(int id)
    {
        // id indexes change_btn_texs. With id 0 the rocket-launcher button shows and machine-gun
        // fire stops, and with id 1 the machine-gun button shows; any other id only swaps the
        // sprite.
        ChangeWeaponImage.sprite = change_btn_texs[id];

        if (id == 0)
        {
            ChangeWeaponStatus(false);
        }
        else if (id == 1)
        {
            ChangeWeaponStatus(true);
        }
    }

    /// <summary>
    /// With no packs left, the store prompt opens and the game pauses.
    /// </summary>
    public void MediPackTapped()
    {
        if (Singleton<GameController>.Instance.storeManager.GetMediPackCount() > 0)
        {
            //Call Medipack use func on player damage controller
            playerDamageController.use_medic_kit();

            if (Singleton<GameController>.Instance.soundController != null)
            {
                Singleton<GameController>.Instance.soundController.PlayStoreProduct();
            }
            Singleton<GameController>.Instance.storeManager.GiveMediPack(-1);

            UpdateMedi();
        }
        else
        {
            OpenStorePopUp();
        }
    }

    public void AirStrikePackTapped()
    {
        

        // Needs both a storeManager and at least one air strike; otherwise the store prompt opens.
        if (Singleton<GameController>.Instance.storeManager &&  Singleton<GameController>.Instance.storeManager.GetAirStrikeCount() > 0)
        {
            Vector3 playerPos = Vector3.zero;

            if(GameObject.FindGameObjectWithTag("Player") != null)
            {
                playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
            }
            else if (Camera.main != null)
            {
                playerPos = Camera.main.transform.position;
            }

            // The jet appears 10 units along -x and 2 below the player, or below the main camera
            // when no Player-tagged object exists, and then turns to face that point; with neither
            // it aims at the world origin.
            GameObject go =  Instantiate(jet, new Vector3(playerPos.x - 10, playerPos.y - 2, playerPos.z), Quaternion.identity);

            go.transform.LookAt(playerPos);
        
            Singleton<GameController>.Instance.storeManager.GiveAirStrike(-1);

            UpdateAirStrike();
        }
        else
        {
            OpenStorePopUp();
        }

    }

    public void ArmourPackTapped()
    {
        if (Singleton<GameController>.Instance.storeManager)
        {
            int s =Singleton<GameController>.Instance.storeManager.GetSelectedArmour();
            // -1 means no armour is selected, so the tap does nothing.
            if (s == -1)
            {
                return; 
            }

            Singleton<GameController>.Instance.storeManager.consumeArmour(s);
            // The selected armour's item count goes to the player; the button stays hidden until
            // UpdateArmour shows it again.
            playerDamageController.ArmourPurchased(Singleton<GameController>.Instance.storeManager.armourPackItemCount[s]);
            armourHealthBar.SetActive(true);
            armourhealthBarImage.fillAmount = 1;

            armourBtn.SetActive(false);

        }

    }

    public void ShowArmourHealthBar(float value)
    {
        // value is a fill fraction from the player side; at 0 or below the bar hides.
        armourhealthBarImage.fillAmount = value;
        if (armourhealthBarImage.fillAmount <= 0)
        {
            armourHealthBar.SetActive(false);
        }
    }

    public void ShowHitEffect()
    {
        hitEffect.gameObject.SetActive(true);
        isStartHitEffect = true;
    }

    /// <summary>
    /// Each refresh skips silently when storeManager is missing.
    /// </summary>
    public void UpdateAllUI()
    {
        UpdateMedi();
        UpdateMissile();
        UpdateAirStrike();
        UpdateArmour();
    }

    void UpdateMedi()
    {
        if (Singleton<GameController>.Instance.storeManager)
        {
            mediText.text = ""+Singleton<GameController>.Instance.storeManager.GetMediPackCount();
        }
    }

    void UpdateMissile()
    {
        if (Singleton<GameController>.Instance.storeManager)
        {
            // Reloads saved stock from the store and rebuilds the total before showing it.
            savedMissile = Singleton<GameController>.Instance.storeManager.GetMissileCount();
            SetTotalMissiles();
            missileText.text = "" + totalMissile;
        }
    }

    void UpdateAirStrike()
    {
        if (Singleton<GameController>.Instance.storeManager)
        {
            airStrikeText.text = "" + Singleton<GameController>.Instance.storeManager.GetAirStrikeCount();
        }
    }

    void UpdateArmour()
    {
        if (Singleton<GameController>.Instance.storeManager && Singleton<GameController>.Instance.storeManager.GetSelectedArmour() != -1)
        {
            
            armourBtn.SetActive(true);
        }
    }

    public void LevelMissiles(int amount)
    {
        // Sets the per-level allowance; the text changes on the next UpdateMissile or RLShoot.
        levelMissile = amount;
        SetTotalMissiles();
    }

    void SetTotalMissiles()
    {
        totalMissile = levelMissile + savedMissile;
    }

    public void ShowMissileCount(int amount)
    {

    }

    public void ChangeWeaponStatus(bool isMG)
    {
        if (isMG)
        {
            mgBtn.SetActive(true);
            rlBtn.SetActive(false);
        }
        else
        {
            // Leaving the machine gun clears isShoot, so Update stops firing even if the button is
            // still held, and the camera shooting animation stops.
            mgBtn.SetActive(false);
            rlBtn.SetActive(true);
            isShoot = false;
            playerDamageController.PlayCameraAnimation(false);
        }
    }

    public void GameEnded( bool status)
    {
        inGameGUi.GameIsEnded();
        // true shows the level-up panel, false the fail panel.
        if (status)
        {
            levelUpPanel.SetActive(true);
        }
        else
        {
            levelFailPanel.SetActive(true);
        }
    }

    public void OpenStorePopUp()
    {
        // Pauses and hides the crosshair; StoreNo undoes both, while StoreYes keeps the pause and
        // opens the store.
        Time.timeScale = 0;
        inGameGUi.ShowCrossHair(false);
        storePopUp.SetActive(true);
    }

    public void StoreYes()
    {
        //open store
        storeObj.SetActive(true);
        storePopUp.SetActive(false);
        // The store is made visible through its CanvasGroup alpha as well as being activated.
        storeObj.GetComponent<CanvasGroup>().alpha = 1;
    }

    public void StoreNo()
    {
        Time.timeScale = 1;
        inGameGUi.ShowCrossHair(true);
        storePopUp.SetActive(false);
    }

    public void EnableGenericPopUp(string title, string desc)
    {
        genericPopUp.SetActive(true);
        genericTitle.text = ""+title;
        genericDesc.text = "" + desc;
    }

    public void DisableGenericPouUp()
    {
        genericPopUp.SetActive(false);
    }

    public void ShowRemainingEnemies(int current, int total)
    {
        // Shows the counts as current/total, e.g. "3/10".
        remainingEnemiesText.text = "" + current + "/" + total;
    }
}
