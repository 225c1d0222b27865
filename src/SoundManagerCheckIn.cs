/*
 * Holds the check-in mini-game's audio sources and exposes itself through the static Instance set
 * in Start. It mutes or unmutes every child AudioSource according to the saved SoundOn preference.
 */
using UnityEngine;

public class SoundManagerCheckIn : MonoBehaviour
{
    public AudioSource Passport;
    public AudioSource Stamp;
    public AudioSource TicketDestination;
    public AudioSource ScanNotification1;
    public AudioSource ScanNotification2;
    public AudioSource ShowXRayGame;
    public AudioSource DragToBasket;
    public static int soundOn = 1;

    public static SoundManagerCheckIn Instance;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;

        // When the key exists, the mute choice follows SoundManager.soundOn, not the value just
        // read; with no key, SetSound(true) saves 1 and unmutes.
        if (PlayerPrefs.HasKey("SoundOn"))
        {
            soundOn = PlayerPrefs.GetInt("SoundOn", 1);
            if (SoundManager.soundOn == 0)
            {
                MuteAllSounds();
            }
            else
            {
                UnmuteAllSounds();
            }
        }
        else
        {
            SetSound(true);
        }
    }

    public void SetSound(bool bEnabled)
    {
        if (bEnabled)
        {
            PlayerPrefs.SetInt("SoundOn", 1);
            UnmuteAllSounds();
        }
        else
        {
            PlayerPrefs.SetInt("SoundOn", 0);
            MuteAllSounds();
        }

        // Reads the value back, so soundOn ends as 1 or 0.
        soundOn = PlayerPrefs.GetInt("SoundOn");
    }

    public void MuteAllSounds()
    {
        // Each direct child must carry an AudioSource for mute to be set.
        foreach (Transform t in transform)
        {
            //SOUND
            t.GetComponent<AudioSource>().mute = true;
        }
    }

    public void UnmuteAllSounds()
    {
        foreach (Transform t in transform)
        {
            //SOUND
            t.GetComponent<AudioSource>().mute = false;
        }
    }
}
