/*
 * Runs one gameplay level: it reads the level number, time limit and target count from
 * PlayerPrefs, counts the timer down and drives the HUD, pause menu and score texts. A level ends
 * either through PlayerDead or the timer reaching zero, which both run OnGameOver, or through
 * LevelCompleted, which runs OnGameUp. Each end sequence sets the static isOver, animates the
 * status popup, types out a message and then calls showLoadingBar to go back to the Main scene.
 * The pause buttons also pass through showLoadingBar, using the action field that
 * pauseButtonsAction sets first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class GamePlayController : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every instance; once set, it stops the countdown in Update.
	/// </summary>
	public static bool isOver = false;

	public int level;

	public bool isToActiveThis;

	public int size;

	public AudioClip click;
	public GameObject pauseMenu;
	public GameObject Canvas_Obj;

	public NavMeshAgent agent;
	public int chiefs;
	public int rangers;
	public int commandors;
	public int soldiers;

	public float time;

	public AudioSource Musics;

	public GameObject PopObj;

	public GameObject ObjectivePanel;

	public bool isGameOver;
	private bool isGameStarted;

	public Text GameTimerTxt;

	public int total_target;

	bool isLoading;

    public GameObject LoadingObj;

    public GameObject ControllerObj;

    public Text hitText;
	public Text targetText;
	public Text scoreTxt;
	public Image blacky;

	/// <summary>
	/// Set by pauseButtonsAction before the "paused" branch of showLoadingBar reads it with Equals,
	/// so it must not be null when that branch runs.
	/// </summary>
	string action;

	private int targetKilled;

	private bool isTimeUp;

	public Text progressTxt;

	private int targetKilledShotgun;

	public Text GrenateText;
	public GameObject GrenateButton;

	public GameObject MissionStatusPopUp;
	public Text LevelStatusText;
	public Text LevelStatusMsg;

	public bool IsHostageKill;

	AudioSource LevelAudio;
	AudioSource LevelStatusTypeWrite;
	public AudioClip[] LevelStatusAudios;
	public AudioClip LevelSound;
	public AudioClip typeWriteAudio;


	string msgMissionComplete = "well done soldier...\n this is not the end. It is not even the beginning of the end.\n Go Go Go...";
	string msgMissionComplete2 = "Well done Soldier...\n let's move on to the next mission!";
	string msgMissionFailed = "You have failed to complete the mission \n be sharp next time";
	string msgMissionFailed2 = "You have killed the Hostage \n be carefull next time";

	public GunSelectionScript ref_GunSelectionScript;
	private int myScore;
	private int myBonus;
	public GameObject CanvasObj;
	public bool isPause;

	void Start()
	{
        // Hands the canvas to the shared IntegrationManager singleton.
        IntegrationManager.Instance.SetCanvas(Canvas_Obj);
    }

    public void UpdateProgressText(int value){
		progressTxt.text = value + " Enemy left";
	}

	/// <summary>
	/// Clears isGameStarted so Update stops counting down before the game-over sequence starts.
	/// </summary>
	public void PlayerDead(){
		isGameStarted = false;
		StartCoroutine (OnGameOver ());
	}

	void Awake ()
    {
		// Two separate AudioSources are added so the level sound and the typewriter sound can
		// overlap without cutting each other off.
		LevelAudio = gameObject.AddComponent<AudioSource> ();
		LevelStatusTypeWrite = gameObject.AddComponent<AudioSource> ();

        if (PlayerPrefs.GetString ("Musics").Equals ("True")) {
			Musics.Play ();
		} else {
			Musics.Stop ();
		}
        // Runs in Awake, which Unity calls before OnEnable on the same object, so the event
        // subscription in OnEnable has a script to attach to.
        if (ref_GunSelectionScript == null) {
            ref_GunSelectionScript = FindObjectOfType<GunSelectionScript>();
        }
		
		blacky.CrossFadeAlpha (0, 0.01f, true);

		isPause = false;
		// isOver is static, so a level played after a finished one starts with it set back.
		isOver = false;

		hitText.CrossFadeAlpha (0, 1, true);

		// The stored level is 1-based and is made 0-based here; analytics adds 1 back, so level 0
		// is reported as "Level_01".
		level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") +"_Level") - 1;
		IntegrationManager.Instance.UpdateAnalytics("Game Play Screen");
		IntegrationManager.Instance.UpdateAnalytics("LevelStatus", "Game Play", "Level_0" + (level + 1), 1);
		total_target = PlayerPrefs.GetInt("GP" + PlayerPrefs.GetString ("GPTarget"));
		// The bonus is reset at the start of each level; addBonus and addScoreBonus build it up
		// again during play.
		PlayerPrefs.SetInt("LevelBonus" , 0);
		IntegrationManager.Instance.HideBanner ();

		// Resets the time scale because the pause menu sets it to 0, and this keeps a scene loaded
		// from the pause menu from starting frozen.
		Time.timeScale = 1;

		time = PlayerPrefs.GetFloat ("GPTime");
        // A missing or non-positive stored time falls back to 90 seconds.
        if (time <= 0)
        {
            time = 90;
        }
        isGameStarted = true;
		UpdateGrenateText ();
	}

	void OnEnable()
	{
		ref_GunSelectionScript.GunSelectionClicked += GameStart;
	}
	void OnDisable()
	{
		ref_GunSelectionScript.GunSelectionClicked -= GameStart;
	}
	
	public void GameStart()
	{
		isGameStarted = true;
	}


	public void UpdateGrenateText(){
		if (GunStoreController.Instance.GetGrenadeCount () > 0) {
			GrenateButton.SetActive (true);
			GrenateText.text = GunStoreController.Instance.GetGrenadeCount () + " Grenade";
		} else {
			GrenateButton.SetActive (false);
		}
	}

	void Update ()
    {
		if (isPause) {
			return;
		}
		// The countdown only runs while the level is started and no end sequence has begun.
		if (isGameStarted && !isOver) {
			time -= Time.deltaTime;
			// Hours come from minutes, but minutes are not reduced modulo 60. For example, 75.4 s
			// gives minutes 1, hours 0, seconds floor(75.4 - 60) = 15, shown as "00:1:15".
			int minutes = Mathf.FloorToInt (time / 60);
			int hours = Mathf.FloorToInt(minutes/60);
			int seconds = Mathf.FloorToInt (time - minutes * 60);
			GameTimerTxt.text = string.Format ("{00:00}:{01:0}:{02:00}", hours, minutes,seconds);
			// The game ends below one second, so the timer never shows a partial last second; time
			// is clamped to 0.
			if (time < 1) {
				time = 0;
				isGameStarted = false;
				StartCoroutine (OnGameOver ());
			} 
		}

    }

	public void addBonus(int value){
		// Adds to the stored LevelBonus directly, while addScoreBonus overwrites that key with its
		// own running total.
		PlayerPrefs.SetInt ("LevelBonus", PlayerPrefs.GetInt("LevelBonus") + value);
	}

	public void getHitPoint(string name){
		hitText.text = name + " Shot";
		hitText.CrossFadeAlpha (1, 0.2f, true);
		// Each call starts its own two-second delay before the text fades out again.
		StartCoroutine (delayed ());
	}

	IEnumerator delayed(){
		yield return new WaitForSeconds (2);
		hitText.CrossFadeAlpha (0, 0.2f, true);
	}

	public void getHitScore(int score){
		scoreTxt.text = score.ToString ();
	}

	/// <summary>
	/// Keeps running totals in fields and mirrors them to PlayerPrefs after each hit, so the stored
	/// values are always the latest totals.
	/// </summary>
	public void addScoreBonus(int score, int bonus){
		myScore += score;
		myBonus += bonus;
		scoreTxt.text = myScore.ToString ();
		PlayerPrefs.SetInt ("PlayerGameScore", myScore);
		PlayerPrefs.SetInt ("LevelBonus", myBonus);
	}

	public IEnumerator OnGameOver(){
		print ("OnGameOver");
		IntegrationManager.Instance.UpdateAnalytics("LevelStatus", "Game Over", "Level_0" + (level + 1), 1);
		PlayerPrefs.SetString ("GameStatus", "GameOver");
		// Setting isOver here stops the countdown in Update, even when this coroutine was not
		// started from the timer.
		isOver = true;
        if (PlayerPrefs.GetString("GPSeries") == "Daily")
        {
            GameConstants.setDailyMission("NotDone");
        }
		Musics.Stop ();
		Musics.volume = 1;
		// Index 1 of LevelStatusAudios is the game-over clip and index 0 is the completion clip,
		// so the array needs at least two entries.
		Musics.PlayOneShot (LevelStatusAudios [1]);
		LevelStatusText.gameObject.SetActive (false);
		LevelStatusMsg.gameObject.SetActive (false);
		yield return new WaitForSeconds (1);
		LevelAudio.PlayOneShot (LevelSound);
		MissionStatusPopUp.SetActive (true);
		LeanTween.move (MissionStatusPopUp.GetComponent<RectTransform> (), Vector3.zero, 0.5f).setEase (LeanTweenType.easeInElastic);
		yield return new WaitForSeconds (1);
		LevelAudio.PlayOneShot (LevelSound);
		LevelStatusText.transform.localScale = Vector3.one * 2;
		LevelStatusText.gameObject.SetActive (true);
		LevelStatusText.text = "Game Over";
		LeanTween.scale (LevelStatusText.gameObject, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutSine);

		LevelStatusMsg.gameObject.SetActive (true);
		string msg = string.Empty;
		if (IsHostageKill) {
			msg = msgMissionFailed2;
		} else {
			msg = msgMissionFailed;	
		}
		// Typewriter effect: one character is appended every 0.02 s, and the typing sound is only
		// started when the previous one has finished, so the sounds do not stack.
		foreach (char item in msg.ToCharArray()) {
			LevelStatusMsg.text += item;
			if (!LevelStatusTypeWrite.isPlaying) {
				LevelStatusTypeWrite.PlayOneShot (typeWriteAudio);
			}
			yield return new WaitForSeconds (0.02f);
		}
		yield return new WaitForSeconds (2);
		// The Main scene is loaded immediately, with no loading prefab.
		showLoadingBar ("gameover");
			
	}

	public void LevelCompleted(){
		StartCoroutine (OnGameUp ());
	}

	IEnumerator OnGameUp(){
		// Sets isOver and clears isGameStarted, so neither the timer nor a later game over can
		// interrupt the completion sequence.
		isOver = true;
		IntegrationManager.Instance.UpdateAnalytics ("LevelStatus", "Complete", "Level_0" + (level + 1), 1);
		PlayerPrefs.SetString ("GameStatus", "GameUp");
		isGameStarted = false;
		LevelStatusText.gameObject.SetActive (false);
		LevelStatusMsg.gameObject.SetActive (false);
		Musics.Stop (); 
		Musics.volume = 1;
		Musics.PlayOneShot (LevelStatusAudios [0]);	
		yield return new WaitForSeconds (1);
		LevelAudio.PlayOneShot (LevelSound);
		MissionStatusPopUp.SetActive (true);
		LeanTween.move (MissionStatusPopUp.GetComponent<RectTransform> (), Vector3.zero, 0.5f).setEase (LeanTweenType.easeInElastic);
		yield return new WaitForSeconds (1);
		LevelAudio.PlayOneShot (LevelSound);
		LevelStatusText.transform.localScale = Vector3.one * 2;
		LevelStatusText.gameObject.SetActive (true);
		LevelStatusText.text = "Mission Complete";
		LeanTween.scale (LevelStatusText.gameObject, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutSine);

		LevelStatusMsg.gameObject.SetActive (true);
		string msg = string.Empty;
		if (level == 0) {
			msg = msgMissionComplete;	
		} else {
			msg = msgMissionComplete2;
		}
		foreach (char item in msg.ToCharArray()) {
			LevelStatusMsg.text += item;
			if (!LevelStatusTypeWrite.isPlaying) {
				LevelStatusTypeWrite.PlayOneShot (typeWriteAudio);
			}
			yield return new WaitForSeconds (0.02f);
		}
		yield return new WaitForSeconds (2);

		if (PlayerPrefs.GetString ("GPSeries").Equals ("Daily")) {
			GameConstants.setDailyMission ("Done");
			// Stores the completion moment as a binary DateTime string, together with a remaining
			// time of 86400, the number of seconds in a day.
			PlayerPrefs.SetString ("DailyMissionTime", DateTime.Now.ToBinary().ToString ());
			PlayerPrefs.SetFloat ("DailyMissionRemainingTime", 86400);
			// LevelComp is one ahead of Level only when the level just played is the newest
			// unlocked one, and only then is it raised. For example, Level 3 and LevelComp 4
			// becomes LevelComp 5, while replaying Level 2 with LevelComp 4 changes nothing. The
			// Daily series stops at 5, after which LevelComp is set to 2.
			if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") < 5) {
				if ((PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp")
					- PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level")) == 1) {
					PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp",
						(PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1));	
				}
			} else {
				PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", 2);
			}
		} else if (PlayerPrefs.GetString ("GPSeries").Equals ("Support")) {

			// The Support series also calls setGameContracts and uses the same unlock rule, with a
			// limit of 15 levels.
			GameConstants.setGameContracts ();
			if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") < 15) {
				if ((PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp")
					- PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level")) == 1) {
					PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp",
						(PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1));	
				}
			} else {
			PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", 2);
			}
		} else if (PlayerPrefs.GetString ("GPSeries").Equals ("Primary")) {
			// The Primary series uses the same rule up to 15, but has no else branch, so LevelComp
			// is left as it is past that limit.
			if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") < 15) {
				if ((PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp")
					- PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level")) == 1) {
					PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp",
						(PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1));	
				}
			} 
		}
		yield return new WaitForSeconds (2);
		showLoadingBar ("gameup");

	}

	/// <summary>
	/// In both branches, the time spent in this level is added to the accumulated "Timer"
	/// preference before leaving. The "paused" branch shows a loading prefab under the canvas, and
	/// the end branches load Main directly.
	/// </summary>
	public void showLoadingBar(string gameStatus){
		if (gameStatus.Equals ("paused")) {
			GameObject lb = Instantiate (LoadingObj);
			lb.name = "Loading...";
			if (action.Equals ("replay")) {
				PlayerPrefs.SetFloat ("Timer", PlayerPrefs.GetFloat ("Timer") + Time.timeSinceLevelLoad); //IMP
				lb.GetComponent<Loading> ().levelName (Application.loadedLevelName);
			} else if (action.Equals ("main")) {
				PlayerPrefs.SetFloat ("Timer", PlayerPrefs.GetFloat ("Timer") + Time.timeSinceLevelLoad);
				lb.GetComponent<Loading> ().levelName ("Main");
				// Going home from the pause menu clears GameStatus, so Main does not treat the
				// visit as a game over or completion.
				PlayerPrefs.SetString ("GameStatus", "NONE");
			}
			lb.transform.SetParent (CanvasObj.transform, false);
        } else if (gameStatus.Equals ("gameover") || gameStatus.Equals ("gameup")) {
	        action = gameStatus;
		PlayerPrefs.SetFloat ("Timer", PlayerPrefs.GetFloat ("Timer") + Time.timeSinceLevelLoad); //IMP
		SceneManager.LoadScene ("Main");
		}
	}

	/// <summary>
	/// Records the chosen action first, because showLoadingBar reads it to decide between reloading
	/// this scene and going to Main.
	/// </summary>
	public void pauseButtonsAction(string type){
		if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
			GetComponent<AudioSource> ().PlayOneShot (click);
		}
		if (type.Equals ("replay")) {
			action = type;
			IntegrationManager.Instance.ReplayButton ();
			showLoadingBar ("paused");
		} else if (type.Equals ("main")) {
			action = type;
			IntegrationManager.Instance.HomeButton ();
			showLoadingBar ("paused");
		}
	}

	public void setPauseStatus(bool status){
		isPause = status;
	}
	public bool getPauseStatus(){
		return isPause;
	}

	/// <summary>
	/// Only "pause" is handled. It stops the music, sets timeScale to 0 (which freezes
	/// Time.deltaTime and any WaitForSeconds), and sets isPause so Update returns early. The menu
	/// prefab is created under CanvasObj.
	/// </summary>
	public void Hud(string name){
		if (name.Equals ("pause")) {
			if (PlayerPrefs.GetString ("Sounds").Equals ("True")) {
				GetComponent<AudioSource> ().PlayOneShot (click);
			}
			isPause = true;
			Musics.Stop ();
			GameObject lb = Instantiate (pauseMenu);
			Time.timeScale = 0;
			lb.transform.SetParent (CanvasObj.transform, false);
			lb.name = "PauseMenu";
			IntegrationManager.Instance.GamePausePanel();
		} 
	}
}
