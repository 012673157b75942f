/*
 * Backs a settings menu: Awake sets the music, sound and difficulty toggles from PlayerPrefs, and
 * the public handlers write changes back. Saved states use 1 and 2; 0, meaning nothing saved,
 * leaves a toggle as designed. The control-mode chooser is a scroll view stepped by 0.5, giving
 * positions 0, 0.5 and 1.
 */
using UnityEngine;

public class Setting : MonoBehaviour {

    public UIToggle toggleMusic;
    public UIToggle toggleSound;
    public UIToggle[] toggleLevel;
    public UIScrollBar scrollBar;
    public UIScrollView scrollView;
    public UICenterOnChild center;
    public GameObject getControl;

    int stateMusic;

    void Awake()
    {
        SetSetting();
    }

    void Start()
    {
        
    }

    void SetSetting()
    {
        SetMusic();
        SetSound();
        SetLevel();
    }

    /// <summary>
    /// Mode 2 scrolls to the middle and mode 3 to the end; any other mode, including none saved,
    /// leaves the scroll bar alone. The collider on getControl is then enabled.
    /// </summary>
    public void SetControl()
    {
        int value = PlayerPrefs.GetInt("MoveMode");
        if (value == 2 && scrollBar.value != 0.5086297f) // swipe
        {
            scrollBar.value = 0.5f;
            scrollView.UpdatePosition();
            center.Recenter();
            
        }
        else if (value == 3 && scrollBar.value != 1.0f) // button
        {
            scrollBar.value = 1;
            scrollView.UpdatePosition();
            center.Recenter();
        }
        
        getControl.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Steps one position right while below 1, so 0 goes to 0.5 and 0.5 to 1.
    /// </summary>
    public void SetMoveRight()
    {
        if (scrollBar.value < 1)
        {
            scrollBar.value = scrollBar.value + 0.5f;
            scrollView.UpdatePosition();
            center.Recenter();
        }
       
    }
    public void SetMoveLeft()
    {
        if (scrollBar.value>0)
        {
            scrollBar.value = scrollBar.value - 0.5f;
            scrollView.UpdatePosition();
            center.Recenter();
        }
        
    }

    /// <summary>
    /// Saved 2 starts the music toggle active, saved 1 inactive.
    /// </summary>
    void SetMusic()
    {
        stateMusic = PlayerPrefs.GetInt("StateMusic");
        if (stateMusic == 2)
        {
            toggleMusic.startsActive = true;
        }
        else if (stateMusic == 1)
        {
            toggleMusic.startsActive = false;
        }
    }

    void SetSound()
    {
        int stateSound = PlayerPrefs.GetInt("StateSound");
        SoundManager.SoundConfig();
        if (stateSound == 2)
        {
            toggleSound.startsActive = true;
        }
        else if (stateSound == 1)
        {
            toggleSound.startsActive = false;
        }
    }

    void SetLevel()
    {
        int level = PlayerPrefs.GetInt("StateLevel");
        if (level == 1)
        {
            toggleLevel[0].startsActive = true;
        }else if(level==2)
        {
            toggleLevel[1].startsActive = true;
        }
        else if (level == 3)
        {
            toggleLevel[2].startsActive = true;
        }
    }
    /// <summary>
    /// Uses startsActive as a flip flag: when false, StateMusic becomes 1 and music mutes;
    /// otherwise StateMusic becomes 2 and music plays unless it was already 2.
    /// </summary>
    public void OnChangeValueToggleMusic()
    {
        if (!toggleMusic.startsActive) //ng dung chua chon mac dinh
        {
            print("disable music");
            toggleMusic.startsActive = true; //musicOn
            PlayerPrefs.SetInt("StateMusic", 1);
            BackgroundMusic.Instance.MuteMusic();

        }
        else
        {

            print("enable music");
            toggleMusic.startsActive = false;
            if (PlayerPrefs.GetInt("StateMusic") != 2)
            {
                PlayerPrefs.SetInt("StateMusic", 2);
                BackgroundMusic.Instance.PlayMusic();
            }
        }
    }

    public void OnChangeValueToggleSound()
    {
        if (!toggleSound.startsActive) //ng dung chua chon mac dinh
        {
            print("disable sound");
            toggleSound.startsActive = true; //musicOn
            //player setting
            PlayerPrefs.SetInt("StateSound", 1);


        }
        else
        {
            print("enable sound");
            toggleSound.startsActive = false;

            // player setting
            PlayerPrefs.SetInt("StateSound", 2);
        }
    }

    /// <summary>
    /// Acts only when a toggle switches on, matching it by name to the three toggleLevel entries
    /// and saving 1, 2 or 3.
    /// </summary>
    public void OnChangeValueToggleLevel()
    {
        if (UIToggle.current.value && UIToggle.current.name.Equals(toggleLevel[0].name))
        {
            print("choose level easy");

            PlayerPrefs.SetInt("StateLevel", 1);
        }
        else if(UIToggle.current.value && UIToggle.current.name.Equals(toggleLevel[1].name))
        {
            print("choose level normal");

            PlayerPrefs.SetInt("StateLevel", 2);
        }else if (UIToggle.current.value && UIToggle.current.name.Equals(toggleLevel[2].name))
        {
            print("choose level hard");

            PlayerPrefs.SetInt("StateLevel", 3);
        }
    }

}
