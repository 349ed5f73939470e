using UnityEngine;

public class Cdata : MonoBehaviour
{
    public static Cdata instance;
    public bool isTutorial;
    public bool isSound;
    public bool isMusic;
    int BestScore;

    /// <summary>
    /// Sets the shared instance and loads saved values. Missing keys get defaults of best score 0,
    /// sound on and music on.
    /// </summary>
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

    public bool getTutorial()
    {
        bool _isTutorial = false;
        if (!PlayerPrefs.HasKey("isTutorial"))
        {
            PlayerPrefs.SetString("isTutorial", "False");
            _isTutorial = false;
            return _isTutorial;
        }
        // Stored as "True" or "False" text, and bool.Parse throws on any other text.
        _isTutorial = bool.Parse(PlayerPrefs.GetString("isTutorial"));
        return _isTutorial;
    }

    public int getBestScore()
    {
        int _bestScore = 0;
        if (!PlayerPrefs.HasKey("BestScore"))
        {
            _bestScore = 0;
        }
        else
        {
            _bestScore = PlayerPrefs.GetInt("BestScore");
        }
        return _bestScore;
    }
    public void setBestScore(int _bstScore)
    {
        // Only an equal or higher score is saved. The cached BestScore keeps lower scores from
        // overwriting it.
        if (_bstScore >= BestScore)
        {
            PlayerPrefs.SetInt("BestScore", _bstScore);
            BestScore = _bstScore;
        }
    }
    public void setTutorial()
    {
        // Only storage is updated. The isTutorial field keeps its old value until it is loaded
        // again.
        PlayerPrefs.SetString("isTutorial", "True");
    }
    bool getSound()
    {
        bool _isSound = false;
        if (!PlayerPrefs.HasKey("sound"))
        {
            _isSound = true;
        }
        else 
        { 
            _isSound = bool.Parse(PlayerPrefs.GetString("sound")); 
        }
        return _isSound;
    }
    bool getMusic()
    {
        bool _isMusic = false;
        if (!PlayerPrefs.HasKey("music"))
        {
            _isMusic = true;
        }
        else 
        { 
            _isMusic = bool.Parse(PlayerPrefs.GetString("music"));
        }
        return _isMusic;
    }

    public void setSound(bool _active)
    {
        isSound = _active;
        // bool.ToString writes "True" or "False", which is what getSound parses.
        PlayerPrefs.SetString("sound", _active.ToString());
    }
    public void setMusic(bool _active)
    {
        isMusic = _active;
        PlayerPrefs.SetString("music", _active.ToString());
    }
}
