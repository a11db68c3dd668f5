/*
 * Handles menu buttons. Awake sets the Sounds and Musics PlayerPrefs to "True" when they are
 * missing, then syncs the toggles and the music source. Buttons call actionOfButton with a string
 * key, which opens screens through GameController, logs ad events and changes currencies. On/off
 * settings are stored as bool.ToString text ("True" or "False").
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickActions : MonoBehaviour {

    public GameController GC;
    public Toggle Sounds;
    public Toggle Musics;

    public AudioSource MusicSource;
    public AudioClip ClickSound;
    
    public UIManager ref_UIManager;

    void Awake()
    {
        // These defaults matter because every later check compares against the exact string
        // "True".
        if(!PlayerPrefs.HasKey("Sounds"))
        {
            PlayerPrefs.SetString("Sounds", "True");
        }
        if (!PlayerPrefs.HasKey("Musics"))
        {
            PlayerPrefs.SetString("Musics", "True");
        }

        // Only searched for when not assigned in the inspector.
        if(ref_UIManager==null)
        {
            ref_UIManager = FindObjectOfType(typeof(UIManager)) as UIManager;
        }

        musicSetting();
        soundSetting();
    }

    // Use this for initialization
    void Start()
    {
        // Start always overwrites GC, and it runs after Awake, so actionOfButton depends on this
        // lookup.
        GC = FindObjectOfType(typeof(GameController)) as GameController;
    }

    /// <summary>
    /// Plays directly on first launch or while Level_Completed is "NotSet", and stores "NotSet" so
    /// the key exists. Once another value is stored, it opens mission selection, which plays no
    /// click.
    /// </summary>
    public void PlayButtonPressed()
    {
        if (!PlayerPrefs.HasKey("Level_Completed") || PlayerPrefs.GetString("Level_Completed").Equals("NotSet"))
        {
            click();
            ref_UIManager.PlayGame();
            PlayerPrefs.SetString("Level_Completed", "NotSet");

        }
        else
        {
            actionOfButton("MissionSelection");
        }
    }

    /// <summary>
    /// Same as the first branch of PlayButtonPressed but leaves Level_Completed untouched.
    /// </summary>
    public void PlaGame()
    {
        click();
        ref_UIManager.PlayGame();
    }
    void Update()
    {

    }

    /// <summary>
    /// Needs an AudioSource on this object, and reads the setting on every press, so setSound takes
    /// effect on the next click.
    /// </summary>
    public void click()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
       {
            GetComponent<AudioSource>().PlayOneShot(ClickSound);
       }
    }

    /// <summary>
    /// Sets both playback and the toggle state from the stored string.
    /// </summary>
    void musicSetting()
    {
        if (PlayerPrefs.GetString("Musics").Equals("True"))
        {
            MusicSource.Play();
            Musics.isOn = true;
        }
        else
        {
            MusicSource.Stop();
            Musics.isOn = false;
        }
    }

    void soundSetting()
    {
        if(PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            Sounds.isOn = true;
        }
        else
        {
            Sounds.isOn = false;
        }
    }

    /// <summary>
    /// Stores the value only; sound is checked again on each click, so nothing else needs
    /// refreshing.
    /// </summary>
    public void setSound(bool s)
    {
        PlayerPrefs.SetString("Sounds", s.ToString());
        print("Sound is " + s.ToString());
    }

    /// <summary>
    /// Calls musicSetting again so the music starts or stops right away.
    /// </summary>
    public void setMusic(bool m)
    {
        PlayerPrefs.SetString("Musics", m.ToString());
        musicSetting();
        print("Music is " + m.ToString());
    }

    /// <summary>
    /// Keys must match exactly; a string that matches no branch does nothing.
    /// </summary>
    public void actionOfButton(string btn_type)
    {
        if (btn_type == "StorePage")
        {
            click();
            GC.OpenMenu("StorePage");

            // Ad events and banner hiding run only when AdsManager.Instance is present.
            if(AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Store Screen");
                AdsManager.Instance.HideBanner();
            }
        }
        else if (btn_type == "SkinPage")
        {
            click();
            GC.OpenMenu("SkinPage");
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Skin Screen");
                AdsManager.Instance.HideBanner();
            }
        }
        else if (btn_type == "MissionSelection")
        {
            GC.OpenMenu("MissionSelection");
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Mission Selection Screen");
            }
        }
        else if (btn_type == "play_to_levels")
        {
            click();
            GC.OpenMenu("SeasonSelection");
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Season Selection Screen");
            }
        }
        
        else if (btn_type == "game_tasks")
        {
            click();
            GC.OpenMenu("Tasks");
            GC.OpenTask("DailyTasks");
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Daily Tasks Screen");
            }
        }

        else if (btn_type == "achievements")
        {
            click();
            GC.OpenTask("GameAch");
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Achievements Screen");
            }
        }
        else if (btn_type == "leaderboard")
        {
            click();
            // Loads the scene at build index 3.
            Application.LoadLevel(3);
        }
        else if (btn_type == "daily_tasks")
        {
            click();
            GC.OpenTask("DailyTasks");
        }
        
        else if (btn_type == "back_to_main")
        {
            click();
            GC.OpenMenu("MainMenu");
        }
        else if (btn_type == "GunStore")
        {
            click();
            GC.OpenMenu("GunStore");
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Gun Store Screen");
            }
        }
        else if (btn_type == "settings")
        {
            GC.OpenMenu("Settings");
            click();
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Settings Screen");
                AdsManager.Instance.OnSettingsScreen();
            }
        }

        else if (btn_type == "cash")
        {           
            // Cash, gold and XP buttons add fixed amounts (50, 100, 10) and play no click.
            GC.UpdateCash(50);
        }
        else if (btn_type == "gold")
        {         
            GC.UpdateGold(100);
        }
        
        else if (btn_type == "xp")
        {
            GC.UpdateXP(10);
        }
        else if (btn_type == "energy")
        {
          
        }
        else if (btn_type == "back")
        {
            click();

            GC.Back();
        }
        
        else if (btn_type == "PopUpBeforeVideo")
        {
            click();
            // Parented under GC with worldPositionStays false, so the popup keeps its local layout
            // inside that object.
            GameObject msgPopBox = GameObject.Instantiate(GC.popup) as GameObject;
            msgPopBox.name = "WatchVideo";
            msgPopBox.GetComponent<DialogBox>().SetPopUpDetails("WatchVideo", "Watch Video!", "Watch Now", "No", "Watch Video and get reward of 100 Cash", null);
            msgPopBox.gameObject.transform.SetParent(GC.gameObject.transform, false);
        }

        else if (btn_type == "rateus")
        {
            click();
            // Opens this app's store page, built from Application.identifier.
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEvent("Rate us Clicked");
            }
        }
    }
}
