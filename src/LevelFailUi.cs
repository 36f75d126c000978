/*
 * Shows the level-failed screen. On enable it counts consecutive failures on levels 10 to 15 in
 * PlayerPrefs, and on the third it grants three missiles, removes the shield and resets the
 * streak; failing any other level resets the streak instead. Start shows one random tip from
 * failure_string.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailUi : BaseUi
{
    public Image[] failureImage;
    public Text description;
    private int val;
	int level_no;
	int reward_selected;
    public string[] failure_string = 
	new string[]{ 
		"Losing health too soon?\nGet a med kit and last longer!",
		"Out of major firepower?\nVisit the armory to get blasting\n at it again!", 
		"Protect yourself from bullets\n with this Kevlar coated armor",
		"Feeling overwhelmed?\nOrder in the airforce to \n eliminate the resistance" };
    void OnEnable()
	{
		level_no = GameManager.level_no;
		if (level_no >= 10 && level_no <= 15) 
		{
			int consec_failures = PlayerPrefs.GetInt("consecutive_fail",0);
			consec_failures++;
			PlayerPrefs.SetInt("consecutive_fail",consec_failures);
			if(consec_failures >= 3)
			{
				reward_selected = 5;
				PlayerPrefs.SetInt ("consecutive_fail", 0);
				PlayerPrefs.SetInt ("shield_1", 0);
				PlayerPrefs.SetInt ("armour_selected", 0);
				int rocket_count = PlayerPrefs.GetInt ("saved_missiles");
				rocket_count += 3;
				PlayerPrefs.SetInt ("saved_missiles", rocket_count);
				PlayerPrefs.SetInt ("consecutive_fail", 0);
			}
		}
		else 
		{
			PlayerPrefs.SetInt ("consecutive_fail", 0);
		}


		if (AdsManager.Instance != null) {
						AdsManager.Instance.OnGameFail ();
				}
	}
    void Start()
    {

        // The int overload of Random.Range excludes the maximum, so the index stays within the
        // array.
        description.text =" "+ failure_string[Random.Range(0, failure_string.Length)];
    }

	void Update ()
	{

	}
}
