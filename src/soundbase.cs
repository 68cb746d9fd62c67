using UnityEngine;

/// <summary>
/// Keeps the sound and music switches, stores them in PlayerPrefs under "sound" and "music", and
/// plays AudioSources found by child index. A value of 0 means on and 1 means off, so a key that
/// was never set (GetInt gives 0) starts with both on. Child 0 holds the menu music, and its own
/// children 0 and 1 hold the in-game and super tracks. Child 1 holds the effect sources at indexes
/// 0 to 18, and each effect method plays only while soundOn is 0.
/// </summary>
public class soundbase : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null for any script that reads it before this Start has run.
    /// </summary>
    public static soundbase current;

    /// <summary>
    /// 0 means on and 1 means off, the reverse of a usual boolean.
    /// </summary>
    public int soundOn;
    public int musicOn;
    /// <summary>
    /// Each button has two icon children: child 0 is shown while the setting is on (0) and child 1
    /// while it is off.
    /// </summary>
    public GameObject btnSound;
    public GameObject btnMusic;

    void Start()
    {
        current = this;
        // Reading the prefs here makes the buttons and menu music match the saved choice at
        // launch.
        initsound();
    }

    void initsound()
    {
        // A missing key reads as 0, so a first run has sound and music on.
        soundOn = PlayerPrefs.GetInt("sound");
        musicOn = PlayerPrefs.GetInt("music");

        // The music button's icons are chosen from musicOn.
        if (musicOn == 0)
        {
            btnMusic.transform.GetChild(1).gameObject.SetActive(false);
            btnMusic.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            btnMusic.transform.GetChild(1).gameObject.SetActive(true);
            btnMusic.transform.GetChild(0).gameObject.SetActive(false);
        }

        // The sound button's icons follow the same rule, chosen from soundOn.
        if (soundOn == 0)
        {
            btnSound.transform.GetChild(1).gameObject.SetActive(false);
            btnSound.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            btnSound.transform.GetChild(1).gameObject.SetActive(true);
            btnSound.transform.GetChild(0).gameObject.SetActive(false);
        }

        // Menu music plays at launch only when music is on.
        if (musicOn == 0)
        {
            ChangeMenuMusic(true);
        }
        else
        {
            ChangeMenuMusic(false);
        }

    }

    /// <summary>
    /// true saves 0 (on) and starts menu music; false saves 1 (off) and stops it with the in-game
    /// and super tracks.
    /// </summary>
    public void swichMusic(bool stt)
    {
        if (stt)
        {
            musicOn = 0;
            PlayerPrefs.SetInt("music", 0);
            ChangeMenuMusic(true);
        }
        else
        {
            // musicOn is set to 1 first, so later PlayIngameMusic, stopIngameMusic and swichSuperM
            // calls do nothing until music is turned on again.
            musicOn = 1;
            PlayerPrefs.SetInt("music", 1);
            ChangeMenuMusic(false);
            transform.GetChild(0).GetChild(0).GetComponent<AudioSource>().Stop();
            transform.GetChild(0).GetChild(1).GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Starts or stops the super track under child 0, but only while music is on; with music off
    /// the call is ignored.
    /// </summary>
    public void swichSuperM(bool stt)
    {
        if (musicOn == 0)
        {
            if (stt)
            {
                transform.GetChild(0).GetChild(1).GetComponent<AudioSource>().Play();
            }
            else
            {
                transform.GetChild(0).GetChild(1).GetComponent<AudioSource>().Stop();
            }
        }
    }

    /// <summary>
    /// Stores the flag only; no source is stopped, so an effect already playing finishes, and later
    /// effect calls check soundOn when they run.
    /// </summary>
    public void swichSound(bool stt)
    {
        if (stt)
        {
            soundOn = 0;
            PlayerPrefs.SetInt("sound", 0);
        }
        else
        {
            soundOn = 1;
            PlayerPrefs.SetInt("sound", 1);
        }
    }

    /// <summary>
    /// Plays or stops child 0's source no matter what musicOn says; callers do the musicOn check
    /// themselves.
    /// </summary>
    public void ChangeMenuMusic(bool stt)
    {
        if (stt)
        {
            transform.GetChild(0).GetComponent<AudioSource>().Play();
        }
        else
        {
            transform.GetChild(0).GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Swaps menu music for the in-game track, only while music is on.
    /// </summary>
    public void PlayIngameMusic()
    {
        if (musicOn == 0)
        {
            ChangeMenuMusic(false);
            transform.GetChild(0).GetChild(0).GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Puts the menu music back in place of the in-game track, only while music is on.
    /// </summary>
    public void stopIngameMusic()
    {
        if (musicOn == 0)
        {
            ChangeMenuMusic(true);
            transform.GetChild(0).GetChild(0).GetComponent<AudioSource>().Stop();
        }
    }

    public void buttonSound()
    {
        // Effect sources are found by their order under child 1; reordering those children changes
        // which sound plays, and a missing index makes GetChild fail.
        if (soundOn == 0)
            transform.GetChild(1).GetChild(0).GetComponent<AudioSource>().Play();
    }

    public void charscream()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(1).GetComponent<AudioSource>().Play();
    }

    public void chardie()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(2).GetComponent<AudioSource>().Play();
    }

    public void items()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(3).GetComponent<AudioSource>().Play();
    }

    public void coins()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(4).GetComponent<AudioSource>().Play();
    }

    public void enemyscream()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(5).GetComponent<AudioSource>().Play();
    }

    public void enemydie()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(6).GetComponent<AudioSource>().Play();
    }

    public void getcoins()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(7).GetComponent<AudioSource>().Play();
    }

    public void opengate()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(8).GetComponent<AudioSource>().Play();
    }

    public void EnemyWhoosh()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(9).GetComponent<AudioSource>().Play();
    }

    public void cheer()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(10).GetComponent<AudioSource>().Play();
    }

    public void earncoins()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(11).GetComponent<AudioSource>().Play();
    }

    public void btn_disactive()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(12).GetComponent<AudioSource>().Play();
    }

    public void X2()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(13).GetComponent<AudioSource>().Play();
    }

    public void scoring()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(14).GetComponent<AudioSource>().Play();
    }

    public void tick()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(15).GetComponent<AudioSource>().Play();
    }

    public void CharSpine()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(16).GetComponent<AudioSource>().Play();
    }

    public void SoundVS()
    {
        if (soundOn == 0)
            transform.GetChild(1).GetChild(17).GetComponent<AudioSource>().Play();
    }

    public void CharWhoosh()
    {
        // The highest index used here is 18, so child 1 needs at least 19 children for every
        // effect method to work.
        if (soundOn == 0)
            transform.GetChild(1).GetChild(18).GetComponent<AudioSource>().Play();
    }
}
