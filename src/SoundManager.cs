using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static int soundOn = 1;
    public static int musicOn = 1;

    public static SoundManager Instance;

    public AudioSource ButtonClick;
    public AudioSource Music;
    public AudioSource itemDone;
    public AudioSource cashRegister;
    public AudioSource coin;
    public AudioSource winSound;
    public AudioSource basketDrag;
    public AudioSource PopUpShow;
    public AudioSource PopUpHide;
    public AudioSource itemPick;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;

        // Both settings are on until the player turns them off.
        soundOn = PlayerPrefs.GetInt("SoundOn", 1);
        musicOn = PlayerPrefs.GetInt("MusicOn", 1);
        if (soundOn == 0)
            MuteAllSounds();
    }

    void Start()
    {
        Play_Music();
    }

    public void Play_Sound(AudioSource sound)
    {
        if (soundOn == 1)
            sound.Play();
    }

    public void Stop_Sound(AudioSource sound)
    {
        sound.Stop();
    }

    public void StopAndPlay_Sound(AudioSource sound)
    {
        sound.Stop();
        Play_Sound(sound);
    }

    public void Play_ButtonClick()
    {
        Play_Sound(ButtonClick);
    }

    public void Play_Music()
    {
        if (musicOn == 1 && !Music.isPlaying)
            Music.Play();
    }

    public void Stop_Music()
    {
        Music.Stop();
    }

    public void MuteAllSounds()
    {
        foreach (Transform t in transform)
        {
            t.GetComponent<AudioSource>().mute = true;
        }
    }

    public void UnmuteAllSounds()
    {
        foreach (Transform t in transform)
        {
            t.GetComponent<AudioSource>().mute = false;
        }
    }
}
