using UnityEngine;

/// <summary>
/// Sits on the main camera and plays the game's one-shot sounds.
/// </summary>
public class SoundController : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip storeProductClip;
    public AudioClip buttonClickClip;
    public AudioClip airStrikeClip;

    void Awake()
    {
        Singleton<GameController>.Instance.soundController = this;
    }

    public void PlayStoreProduct()
    {
        audioSource.PlayOneShot(storeProductClip);
    }

    public void PlayButtonClick()
    {
        audioSource.PlayOneShot(buttonClickClip);
    }

    public void play_air_strike_sound()
    {
        audioSource.PlayOneShot(airStrikeClip);
    }
}
