/*
 * Routes UI button presses to menu changes, rewards, popups and scene loads, and keeps the sound
 * and music preferences in PlayerPrefs in step with two toggles and a music source. Awake seeds
 * missing preferences and applies them before any press, and Start then resolves the
 * GameController used by most actions. The toggles write back through setSound and setMusic. click
 * reads the stored sound flag on every call, so it always follows the latest setting. The level
 * field is set only by the StorePage action and is read by PlayButtonPressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickActions : MonoBehaviour
{
    public GameController GC;
    public Toggle Sounds,Musics;
    public AudioSource MusicSource;
    public AudioClip ClickSound;
    public UIManager ref_UIManager;
    public GameObject MG;
    public GameObject canvasObj;

    /// <summary>
    /// Holds the stored level value minus one, and is written only in the StorePage branch of
    /// actionOfButton. Until then it stays 0, so PlayButtonPressed takes its MissionSelection path.
    /// </summary>
    int level;

    void Awake()
    {
        // Missing keys default to the string "True" before musicSetting and soundSetting read
        // them, so a first launch starts with music playing and both toggles on.
        if (!PlayerPrefs.HasKey("Sounds"))
        {
            PlayerPrefs.SetString("Sounds","True");
        }
        if (!PlayerPrefs.HasKey("Musics"))
        {
            PlayerPrefs.SetString("Musics","True");
        }

		// Falls back to a scene search only when no UIManager was assigned in the inspector.
		if (ref_UIManager == null) {
			ref_UIManager = FindObjectOfType<UIManager> ();
		}

        musicSetting();
        soundSetting();
    }

	// Use this for initialization
	void Start () {
        // GC is replaced here whatever the inspector held, so actions that use GC rely on Start
        // having run first.
        GC=FindObjectOfType<GameController>();
        IntegrationManager.Instance.SetCanvas(canvasObj);
	}

    public void MoreGamesPressed()
    {
        MG.SetActive(true);
    }

    public void PlayButtonPressed()
    {
        // level is 1 only after the StorePage branch has read a stored value of 2.
        if (level == 1)
        {
            click();
            ref_UIManager.PlayGame();
            PlayerPrefs.SetString("Level_Completed","NotSet");
        }
        else
        {
            actionOfButton("MissionSelection");
            print("MissionSelection");
        }
    }

    public void PlaGame()
    {
        click();
        ref_UIManager.PlayGame();
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void AdColonyTest()
    {
        AdColonyConFig.instance.PlayAdColonyVideo();
    }

    public void click()
    {
        // The check compares strings exactly: setSound stores bool.ToString(), which gives "True"
        // or "False", so the stored value matches this test.
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(ClickSound);
        }
    }
    void musicSetting()
    {
        if (PlayerPrefs.GetString("Musics").Equals("True"))
        {
            MusicSource.Play();
            Musics.isOn=true;
        }
        else
        {
            MusicSource.Stop();
            Musics.isOn=false;
        }
    }
    void soundSetting()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            Sounds.isOn = true;
        }
        else
        {
            Sounds.isOn = false;
        }
    }
    /// <summary>
    /// Only stores the flag and does not touch the toggle, because click reads the preference fresh
    /// on every press.
    /// </summary>
    public void setSound(bool s)
    {
       
        PlayerPrefs.SetString("Sounds",s.ToString());

        print("Sound is "+s.ToString());
    }
    public void setMusic(bool m)
    {
        // Calling musicSetting straight after saving starts or stops MusicSource and moves the
        // toggle to the new value.
        PlayerPrefs.SetString("Musics",m.ToString());
        musicSetting();
        print("Music is "+m.ToString());
    }

    /// <summary>
    /// Picks the action by comparing the exact string, and a string that matches no branch does
    /// nothing.
    /// </summary>
    public void actionOfButton(string btn_type)
    {
        if (btn_type == "StorePage")
        {
            // The key joins the GPSeason and GPSeries strings with "_Level", and a missing key
            // reads as 0, which gives -1. For example, a stored 6 gives level 5 and opens the
            // store, while a stored 3 gives 2 and starts play.
            level=PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level")-1;
            if(level>4)
            {
                click();
                GC.OpenMenu("StorePage");
            }
            else
            {
                ref_UIManager.PlayGame();
            }
            // Runs on both branches, after either the store or the game opens.
            IntegrationManager.Instance.EveryLoadingScreen();
            
        }

        else if (btn_type == "SkinPage")
        {
            click();
            GC.OpenMenu("SkinPage");
        }

        else if(btn_type == "MissionSelection")
        {
            GC.OpenMenu("MissionSelection");
        }

        else if (btn_type == "play_to_levels")
        {
            IntegrationManager.Instance.UpdateAnalytics("MissionSelectionScreen");
            click();
            GC.OpenMenu("SeasonSelection");
        }

        else if (btn_type == "game_tasks")
        {
            click();
            GC.OpenMenu("Tasks");
            GC.OpenTask("DailyTasks");            
        }

        else if (btn_type == "achievements")
        {
            IntegrationManager.Instance.UpdateAnalytics("Game Achevements Screen");
            click();
            GC.OpenTask("GameAch");
        }

        else if (btn_type == "leaderboard")
        {
            click();
            Application.LoadLevel(3);
        }

        else if (btn_type == "daily_tasks")
        {
            IntegrationManager.Instance.UpdateAnalytics("Daily Task Screen");
            click();
            GC.OpenTask("DailyTasks");
        }

        else if (btn_type == "back_to_main")
        {
            IntegrationManager.Instance.UpdateAnalytics("Home Screen");
            IntegrationManager.Instance.SettingsGamePanel();
            click();
            GC.OpenMenu("MainMenu");
        }

        else if (btn_type == "GunStore")
        {
           IntegrationManager.Instance.UpdateAnalytics("GunStore Screen");
            click();
            GC.OpenMenu("GunStore");
        }

        else if (btn_type == "settings")
        {
            IntegrationManager.Instance.UpdateAnalytics("settings Screen");
            GC.OpenMenu("Settings");
            click();
        }

        else if (btn_type == "cash")
        {
            // The cash, gold and xp branches add fixed amounts of 50, 100 and 10.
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
            // The popup is cloned from GC.popup. Passing false to SetParent keeps its local layout
            // under GC's transform.
            GameObject popup = Instantiate(GC.popup);
            popup.name = "WatchVideo";
            popup.GetComponent<GenericPopUp>().setPopUp("Watch Video!", "Watch Video and get reward of 100 Cash","Watch Now", "RewardedVideo");
            popup.transform.SetParent(GC.gameObject.transform, false);
        }

        else if (btn_type == "rateus")
        {
            click();
            // Builds the store page address from the running app's bundle identifier.
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);   
        }
    }

}
