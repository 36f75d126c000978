using UnityEngine;

/// <summary>
/// Adds up the damage that reaches the player, armour taking it first, and ends the game at 100.
/// </summary>
public class player_damage_controller : MonoBehaviour
{
    public GameManager gameManager;
    public Animation cameraAnimation;
    public string fireClip = "fire";

    float overall_damage;
    float armour_points;
    float armour_full;
    bool is_firing;

    void Update()
    {
        // The firing clip is played again for as long as the gun fires.
        if (is_firing && !cameraAnimation.IsPlaying(fireClip))
        {
            cameraAnimation.Play(fireClip);
        }
    }

    public void make_damage(float damage)
    {
        GamePlayUiController uiController = Singleton<GameController>.Instance.uiController;

        if (armour_points > 0)
        {
            armour_points -= damage;
            uiController.ShowArmourHealthBar(armour_points / armour_full);
            // Only what the armour could not hold goes on to the player.
            damage = armour_points < 0 ? -armour_points : 0;
        }

        overall_damage += damage;
        uiController.health_changes((int)overall_damage);
        uiController.ShowHitEffect();

        if (overall_damage >= 100)
        {
            gameManager.player_dead();
        }
    }

    public void use_medic_kit()
    {
        overall_damage = 0;
        Singleton<GameController>.Instance.uiController.health_changes(0);
    }

    public void ArmourPurchased(int points)
    {
        armour_points = points;
        armour_full = points;
    }

    public void PlayCameraAnimation(bool isPlay)
    {
        is_firing = isPlay;
        if (isPlay)
        {
            cameraAnimation.Play(fireClip);
        }
        else
        {
            cameraAnimation.Stop();
        }
    }
}
