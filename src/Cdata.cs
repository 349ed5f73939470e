/*
 * Keeps the player's best score and the tutorial, sound and music flags in PlayerPrefs, and
 * exposes them through a static instance set when the component is constructed. The constructor
 * first writes defaults for missing keys, then loads the cached fields from storage. The setters
 * update the field and the stored value together so they stay in step. Flags are stored as the
 * strings produced by bool.ToString and read back with bool.Parse.
 */
using UnityEngine;

public class Cdata : MonoBehaviour
{
    public static Cdata instance;
    public bool isTutorial;
    public bool isSound;
    public bool isMusic;
    /// <summary>
    /// Cached best score that setBestScore compares against, loaded once in the constructor.
    /// </summary>
    int BestScore;

    public Cdata()
    {
        instance = this;
        if (!PlayerPrefs.HasKey("BestScore"))
        {
            PlayerPrefs.SetInt("BestScore", 0);
        }
        if (!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetString("music", "True");
            isMusic = true;
        }
        if (!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetString("sound", "True");
            isSound = true;
        }
        BestScore = getBestScore();
        isTutorial = getTutorial();
        isSound = getSound();
        isMusic = getMusic();
    }
    void Start()
    {
    }

    /// <summary>
    /// Reading a missing tutorial flag also creates it as "False", so the first call writes to
    /// PlayerPrefs.
    /// </summary>
    public bool getTutorial()
    {
        if (!PlayerPrefs.HasKey("isTutorial"))
        {
            PlayerPrefs.SetString("isTutorial", "False");
            return false;
        }
        return bool.Parse(PlayerPrefs.GetString("isTutorial"));
    }

    public int getBestScore()
    {
        if (!PlayerPrefs.HasKey("BestScore"))
        {
            return 0;
        }
        else
        {
            return PlayerPrefs.GetInt("BestScore");
        }
    }
    public void setBestScore(int _bstScore)
    {
        // An equal score is written again, while a lower one changes nothing: with a best of 12,
        // passing 9 keeps 12 and passing 15 stores 15.
        if (_bstScore >= BestScore)
        {
            PlayerPrefs.SetInt("BestScore", _bstScore);
            BestScore = _bstScore;
        }
    }
    public void setTutorial()
    {
        PlayerPrefs.SetString("isTutorial", "True");
    }
    /// <summary>
    /// A missing key reads as on without writing anything.
    /// </summary>
    bool getSound()
    {
        if (!PlayerPrefs.HasKey("sound"))
        {
            return true;
        }
        else 
        { 
            return bool.Parse(PlayerPrefs.GetString("sound")); 
        }
    }
    bool getMusic()
    {
        if (!PlayerPrefs.HasKey("music"))
        {
            return true;
        }
        else 
        { 
            return bool.Parse(PlayerPrefs.GetString("music"));
        }
    }

    /// <summary>
    /// Stored as "True" or "False" so that getSound's bool.Parse can read it back.
    /// </summary>
    public void setSound(bool _active)
    {
        isSound = _active;
        PlayerPrefs.SetString("sound", _active.ToString());
    }
    public void setMusic(bool _active)
    {
        isMusic = _active;
        PlayerPrefs.SetString("music", _active.ToString());
    }
}
