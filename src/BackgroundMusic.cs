/*
 * Keeps one background-music object alive across scene loads and plays or pauses its AudioSource
 * from the saved "StateMusic" preference. setMusic, MuteMusic and PlayMusic rely on Start having
 * set _as first.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundMusic : MonoBehaviour
{
    private static BackgroundMusic mInstance = null;
    int stateMusic;
    AudioSource _as;
    public static BackgroundMusic Instance
    {
        get
        {
            if (mInstance == null)
            {
                // Falls back to a scene search when Awake has not yet registered an instance.
                mInstance = GameObject.FindObjectOfType(typeof(BackgroundMusic)) as BackgroundMusic;
            }


            return mInstance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // A second copy arriving with a newly loaded scene destroys itself, so the first one keeps
        // playing.
        if (mInstance && mInstance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            mInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
    void Start()
    {
        _as = gameObject.GetComponent<AudioSource>();
        setMusic();
    }

    public void setMusic()
    {
        // A missing key reads as 0, which plays just like 2; only 1 pauses.
        stateMusic = PlayerPrefs.GetInt("StateMusic");
        if (stateMusic == 0)
        {
            _as.Play();
        }
        else if (stateMusic == 1)
        {
            _as.Pause();
        }
        else if (stateMusic == 2)
        {
            _as.Play();
        }
    }

    //ถ้าผู้เล่นกดปิดเสียง ใช้
    public void MuteMusic()
    {
        _as.Pause();
    }
    //ถ้าผู้เล่นกดเปิดเสียง ใช้
    public void PlayMusic()
    {
        // Resumes only for saved state 2; states 0 and 1 leave the music paused.
        if (PlayerPrefs.GetInt("StateMusic") == 2)
        {
            _as.Play();
        }
    }
}
