/*
 * Plays the example by sending text commands to Program.Run and then checks the result in four
 * places: the objects that Host lists, PlayerPrefs, the loaded level name and the console output
 * captured in the log. Button presses, setters, waits ("wait 2") and hits ("hit Bullet Player")
 * all go through the same command channel. The helpers look objects up by name, but only among
 * objects active in the hierarchy, so hidden menus count as absent. Later commands see the state
 * that earlier ones left behind, so the order of each test's steps is part of what it checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's engine state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example (Main loaded, PlayerPrefs empty) and plays it with the example's
/// commands: button presses, waits, hits.
/// </summary>
public class GameTests {
	/// <summary>
	/// Holds everything written to Console during one test; Logged searches it.
	/// </summary>
	readonly StringWriter log = new StringWriter ();

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own log and a fresh start;
	/// output is redirected before Program.Start so start-up lines are counted too.
	/// </summary>
	public GameTests () {
		Console.SetOut (log);
		Program.Start ();
	}

	/// <summary>
	/// Lines run strictly in order, so a wait placed after a hit sees that hit's effects.
	/// </summary>
	static void Run (params string[] lines) {
		foreach (string line in lines) {
			Program.Run (line);
		}
	}

	/// <summary>
	/// An object whose parent is inactive counts as not shown, because activeInHierarchy walks up
	/// the parents.
	/// </summary>
	static bool Shown (string name) {
		return Host.Objects.Any (g => g.name == name && g.activeInHierarchy);
	}

	/// <summary>
	/// First throws when no active object has the name, so a test fails here instead of later on a
	/// null; the result is null if the object lacks a T.
	/// </summary>
	static T Get<T> (string name) where T : class {
		return Host.Objects.First (g => g.name == name && g.activeInHierarchy).GetComponent<T> ();
	}

	static string Text (string name) {
		return Get<Text> (name).text;
	}

	/// <summary>
	/// Regex.Escape makes the dots and question mark in a URL match literally; the count covers the
	/// whole log, so "OpenURL" counts every URL opened.
	/// </summary>
	int Logged (string line) {
		return Regex.Matches (log.ToString (), Regex.Escape (line)).Count;
	}

	/// <summary>Chooses a Summer level of the series, opened by its counter, and presses StorePage.</summary>
	static void Play (string series, int level) {
		Run ("Canvas SelectSeason Summer", "Canvas SelectSeries " + series);
		// The counter is written between choosing the series and choosing the level; without it,
		// SelectLevel 2 leaves SummerPrimary_Level unset (see the mission test). Level 6 writes 7.
		PlayerPrefs.SetInt ("Summer" + series + "_LevelComp", level + 1);
		Run ("Canvas SelectLevel " + level, "Canvas actionOfButton StorePage");
	}

	static void PlayOnFoot () {
		// Primary level 6 stays in Main and opens StorePage; PlaGame and a gun choice then start
		// it on foot.
		Play ("Primary", 6);
		Run ("Canvas PlaGame", "GunSelection SelectGun M4");
	}

	static void KillAll () {
		// 100 damage kills each enemy in one hit; Enemy 3 only appears after Enemy 2 dies, and
		// this order matches that.
		Run ("Enemy 1 ApplyDamage 100", "Enemy 2 ApplyDamage 100", "Enemy 3 ApplyDamage 100", "Enemy 4 ApplyDamage 100");
	}

	[Fact]
	public void Sound_and_music_start_on_and_follow_the_settings () {
		AudioSource music = Get<AudioSource> ("MusicSource");
		AudioSource clicks = Get<AudioSource> ("Canvas");
		ButtonClickActions settings = Object.FindObjectOfType<ButtonClickActions> ();
		Assert.True (music.isPlaying && settings.Sounds.isOn && settings.Musics.isOn);
		Run ("Canvas actionOfButton settings", "Canvas setSound false", "Canvas setMusic false", "Canvas actionOfButton back");
		// Only the first press, made before sound was turned off, plays a click.
		Assert.Single (clicks.played);
		// The setting is stored as the text of a bool, "False", not as a number.
		Assert.Equal ("False", PlayerPrefs.GetString ("Sounds"));
		Assert.False (music.isPlaying || settings.Musics.isOn);
		Run ("Canvas setMusic true");
		Assert.True (music.isPlaying);
	}

	[Fact]
	public void Menu_buttons_open_their_menu_alone_and_back_returns () {
		string[] menus = { "MainMenu", "MissionSelection", "SeasonSelection", "StorePage", "SkinPage", "Tasks", "GunStore", "Settings", "GameStore" };
		foreach (var (button, menu) in new[] { ("SkinPage", "SkinPage"), ("MissionSelection", "MissionSelection"), ("play_to_levels", "SeasonSelection"),
			("game_tasks", "Tasks"), ("GunStore", "GunStore"), ("settings", "Settings"), ("back_to_main", "MainMenu") }) {
			Run ("Canvas actionOfButton " + button);
			// Where keeps the order of menus, so the check is that exactly one of the nine is
			// shown.
			Assert.Equal (new[] { menu }, menus.Where (Shown));
		}
		// Back walks the opened menus in reverse: MainMenu, then Settings, then GunStore.
		Run ("Canvas actionOfButton back");
		Assert.True (Shown ("Settings"));
		Run ("Canvas actionOfButton back");
		Assert.True (Shown ("GunStore"));
		Run ("Canvas actionOfButton game_tasks", "Canvas actionOfButton achievements");
		Assert.True (Shown ("GameAch") && !Shown ("DailyTasks"));
		Run ("Canvas actionOfButton daily_tasks", "Canvas MoreGamesPressed", "Canvas actionOfButton rateus");
		Assert.True (Shown ("DailyTasks") && !Shown ("GameAch") && Shown ("MoreGames"));
		Assert.Equal (1, Logged ("OpenURL https://play.google.com/store/apps/details?id=com.example.game"));
		Run ("Canvas actionOfButton leaderboard");
		Assert.Equal ("Leaderboard", Application.loadedLevelName);
	}

	[Fact]
	public void Currency_buttons_add_and_show_cash () {
		Run ("Canvas actionOfButton cash", "Canvas actionOfButton cash", "Canvas actionOfButton gold", "Canvas actionOfButton xp");
		// Two cash presses give 100, so each adds 50; gold adds 100 and xp adds 10 per press.
		Assert.Equal (100, PlayerPrefs.GetInt ("total_cash"));
		Assert.Equal ("100", Text ("cashTxt"));
		Assert.Equal (100, PlayerPrefs.GetInt ("total_gold"));
		Assert.Equal (10, PlayerPrefs.GetInt ("total_xp"));
	}

	[Fact]
	public void Mission_choice_plays_an_unlocked_level_and_opens_the_store_on_foot () {
		Run ("Canvas PlayButtonPressed");
		Assert.True (Shown ("MissionSelection"));
		Run ("Canvas SelectSeason Summer", "Canvas SelectSeries Primary", "Canvas SelectLevel 2");
		Assert.False (PlayerPrefs.HasKey ("SummerPrimary_Level"));
		Play ("Primary", 6);
		Assert.Equal ("Main", Application.loadedLevelName);
		Assert.True (Shown ("StorePage"));
		Play ("Primary", 1);
		Assert.Equal ("GamePlay", Application.loadedLevelName);
		// Choosing level 1 loads GamePlay with the controller's level at 0.
		Assert.Equal (0, Object.FindObjectOfType<GamePlayController> ().level);
	}

	void Popup (string action) {
		// The popup's fields are pipe-separated as title, message, button and action, and
		// PopUpAction then runs the branch named by the action.
		Run ("Canvas actionOfButton PopUpBeforeVideo", "WatchVideo setPopUp Title|Message|OK|" + action, "WatchVideo PopUpAction");
	}

	[Fact]
	public void Popup_actions_do_what_their_branch_says_and_close () {
		Run ("Canvas actionOfButton PopUpBeforeVideo");
		Assert.Equal ("Watch Video!", Text ("title"));
		Run ("WatchVideo PopUpAction");
		Assert.False (Shown ("WatchVideo"));
		Popup ("addcash400");
		Assert.Equal ("400", Text ("cashTxt"));
		Assert.Equal ("NotDone", PlayerPrefs.GetString ("Login"));
		Popup ("nocash");
		Assert.True (Shown ("GameStore"));
		Popup ("MK 11");
		Assert.True (Shown ("GunStore") && Shown ("MK 11") && !Shown ("M4"));
		Popup ("PolicyYes");
		Popup ("hint");
		Popup ("review");
		Assert.Equal (1f, PlayerPrefs.GetFloat ("PolicyAgreed"));
		Assert.Equal ("Done", PlayerPrefs.GetString ("Hint"));
		Assert.Equal ("Done", PlayerPrefs.GetString ("Review"));
		// Policy, hint and review together open exactly one URL.
		Assert.Equal (1, Logged ("OpenURL"));
		Assert.False (Shown ("WatchVideo"));
		Popup ("quit");
		Assert.True (Host.Quit);
	}

	[Fact]
	public void Season_purchase_takes_exactly_200_gold_and_below_offers_gold () {
		PlayerPrefs.SetInt ("total_gold", 200);
		Popup ("purchaseSeasonAutumn");
		Assert.Equal ("unlocked", PlayerPrefs.GetString ("autumn"));
		// Exactly 200 gold is enough and leaves 0; the next case shows 199 is refused.
		Assert.Equal (0, PlayerPrefs.GetInt ("total_gold"));
		PlayerPrefs.SetInt ("total_gold", 199);
		Popup ("purchaseSeasonSnow");
		Assert.False (PlayerPrefs.HasKey ("snow"));
		Assert.Equal ("Not Enough Gold", Text ("title"));
		// The refusal opens a separate object named PopUp, whose button leads to GameStore.
		Run ("PopUp PopUpAction");
		Assert.True (Shown ("GameStore") && !Shown ("PopUp"));
	}

	[Fact]
	public void Energy_dialog_stays_open_when_its_branch_turns_it_into_ok () {
		PlayerPrefs.SetInt ("total_cash", 100);
		PlayerPrefs.SetInt ("curr_energy", 10);
		Popup ("energyPurchase");
		// With 10 energy the branch rewrites the dialog instead of closing it, so a second press
		// is needed.
		Assert.Equal ("Energy FULL", Text ("title"));
		Run ("WatchVideo PopUpAction");
		Assert.False (Shown ("WatchVideo"));
	}

	[Fact]
	public void Gun_store_sells_play_time_pays_for_a_video_and_opens_skins () {
		PlayerPrefs.SetInt ("total_cash", 150);
		Run ("Canvas actionOfButton GunStore", "GunStore AddGunTime Shotgun");
		// Shotgun time costs 100 (150 to 50) and adds five minutes.
		Assert.Equal ("REMAINING 05:00", Text ("ShotGunText"));
		Assert.Equal ("WEAPON PLAY TIME ADDED ON Shotgun", Text ("ItemName"));
		Assert.Equal ("50", Text ("cashTxt"));
		Run ("GunStore RewardVideoClicked");
		Assert.True (Shown ("EarnedCash") && !Shown ("PurchaseTimeUp"));
		// The reward video adds 500 cash, 50 to 550.
		Assert.Equal (550, PlayerPrefs.GetInt ("total_cash"));
		Run ("GunStore OpenSkinPanel");
		Assert.True (Shown ("SkinPage") && !Shown ("GunStore"));
	}

	[Fact]
	public void Gun_store_checks_the_price_adds_grenades_and_plays_only_with_a_gun () {
		PlayerPrefs.SetInt ("total_cash", 399);
		PlayerPrefs.SetInt ("GrenadeCount", 1);
		Play ("Primary", 6);
		Run ("StorePage AddGunTime AK47");
		Assert.True (Shown ("NotEnoughMoney"));
		Assert.Equal (399, PlayerPrefs.GetInt ("total_cash"));
		// A grenade purchase costs 150 (399 to 249) and adds 2 (1 to 3).
		Run ("StorePage AddGunTime Grenade");
		Assert.Equal ("Total grenade 3", Text ("GrenadeText"));
		Assert.Equal (249, PlayerPrefs.GetInt ("total_cash"));
		Run ("StorePage PlayButtonPressed");
		Assert.Equal ("Inventory should not be Empty!", Text ("ItemName"));
		// MP5 is bought with what remains, leaving less than 150, so the second grenade is refused
		// and the count stays 3.
		Run ("StorePage AddGunTime MP5", "StorePage AddGunTime Grenade");
		Assert.True (Shown ("NotEnoughMoney"));
		Assert.Equal (3, PlayerPrefs.GetInt ("GrenadeCount"));
		Run ("StorePage PlayButtonPressed");
		Assert.Equal ("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void A_helicopter_level_starts_from_the_stored_choice_and_alerts_its_enemies () {
		PlayerPrefs.SetInt ("GrenadeCount", 2);
		PlayerPrefs.SetFloat ("GPTime", 125);
		Play ("Primary", 2);
		// The level starts from the stored choice, with Primary level 2 logged as Level_02.
		Assert.Equal (1, Logged ("LevelStatus, Game Play, Level_02, 1"));
		Assert.Equal ("WayPoints 2", Object.FindObjectOfType<hoMove> ().path.name);
		Assert.Equal ("00:2:04", Text ("GameTimerTxt"));
		Assert.Equal ("2 Grenade", Text ("GrenateText"));
		Assert.Equal ("4 Enemy left", Text ("progressTxt"));
		Assert.True (Shown ("Level 2") && Shown ("Enemy 2") && !Shown ("Enemy 3") && !Shown ("GunSelection") && !Shown ("Player"));
		Run ("wait 5");
		// After five seconds Enemy 1's animator has Alert set.
		Assert.Equal (true, Get<Animator> ("Enemy 1").values ["Alert"]);
	}

	[Fact]
	public void Choosing_a_gun_starts_the_level_on_foot_with_that_gun () {
		Play ("Primary", 6);
		Run ("Canvas PlaGame");
		// No enemy appears before a gun is chosen.
		Assert.False (Shown ("Enemy 1"));
		Run ("GunSelection SelectGun M4", "wait 2");
		Assert.True (Shown ("Level 6") && Shown ("Enemy 1") && !Shown ("GunSelection"));
		Assert.Equal (new[] { "M4" }, new[] { "Shotgun", "MP5", "M4", "AK47" }.Where (Shown));
		Run ("wait 1");
		Assert.Equal (10, Get<NavMeshAgent> ("Player").destination.z);
		// ChangeWeapon swaps the shown M4 for AK47.
		Run ("InGameController ChangeWeapon");
		Assert.Equal (new[] { "AK47" }, new[] { "Shotgun", "MP5", "M4", "AK47" }.Where (Shown));
	}

	[Fact]
	public void Time_up_ends_every_game_played_in_a_run () {
		PlayerPrefs.SetFloat ("GPTime", 2);
		// Two rounds show that the time limit still ends a game after returning to Main.
		for (int game = 0; game < 2; game++) {
			Play ("Daily", 1);
			Run ("wait 3.5");
			Assert.Equal ("Game Over", Text ("LevelStatusText"));
			Run ("wait 1.5");
			Assert.Equal ("You have failed to complete the mission \n be sharp next time", Text ("LevelStatusMsg"));
			Assert.Equal ("NotDone", PlayerPrefs.GetString ("DailyMission"));
			Run ("wait 2");
			Assert.Equal ("Main", Application.loadedLevelName);
		}
	}

	[Fact]
	public void Killing_every_enemy_runs_the_steps_and_completes_the_mission () {
		Play ("Primary", 1);
		// Enemy 2 survives 60 damage, and progress counts only kills.
		Run ("Enemy 1 ApplyDamage 100", "Enemy 2 ApplyDamage 60");
		Assert.Equal ("3 Enemy left", Text ("progressTxt"));
		Assert.False (Shown ("Enemy 3"));
		Run ("Enemy 2 ApplyDamage 40");
		Assert.True (Shown ("Enemy 3"));
		Run ("Enemy 3 ApplyDamage 100", "Enemy 4 ApplyDamage 100", "wait 2");
		Assert.Equal ("Mission Complete", Text ("LevelStatusText"));
		Run ("wait 7");
		Assert.Equal ("Main", Application.loadedLevelName);
		// Play set the counter to 2; completing level 1 moves it to 3.
		Assert.Equal (3, PlayerPrefs.GetInt ("SummerPrimary_LevelComp"));
	}

	[Theory]
	[InlineData ("Daily", 3, 4, 5)]
	[InlineData ("Daily", 2, 4, 4)]
	[InlineData ("Daily", 5, 6, 2)]
	[InlineData ("Support", 14, 15, 16)]
	[InlineData ("Support", 15, 16, 2)]
	[InlineData ("Primary", 15, 16, 16)]
	public void Completed_levels_advance_the_counter_one_ahead_within_the_series_limit (string series, int level, int counter, int expected) {
		Play (series, 1);
		// These writes replace what Play stored. From the rows: Daily at level 3 with counter 4
		// ends at 5; Daily at level 2 with counter 4 stays at 4; Daily 5 with counter 6 and
		// Support 15 with counter 16 drop back to 2; Primary 15 with counter 16 stays at 16.
		PlayerPrefs.SetInt ("Summer" + series + "_Level", level);
		PlayerPrefs.SetInt ("Summer" + series + "_LevelComp", counter);
		KillAll ();
		Run ("wait 9");
		Assert.Equal (expected, PlayerPrefs.GetInt ("Summer" + series + "_LevelComp"));
		// Only Daily completions mark DailyMission, and only Support completions add a contract.
		Assert.Equal (series == "Daily" ? "Done" : "", PlayerPrefs.GetString ("DailyMission"));
		Assert.Equal (series == "Support" ? 1 : 0, PlayerPrefs.GetInt ("GameContracts"));
	}

	[Fact]
	public void Bullets_down_the_helicopter_once () {
		Play ("Primary", 1);
		Run ("hit Bullet HeliPlayer");
		// One bullet takes a third of 900 health; the comparison uses 3 decimal places.
		Assert.Equal (600f / 900, Get<Image> ("healthslider").fillAmount, 3);
		// Three hits empty the health, and the two extra hits must not end the game again.
		Run ("hit Bullet HeliPlayer", "hit Bullet HeliPlayer", "hit Bullet HeliPlayer", "hit Bullet HeliPlayer", "wait 2");
		Assert.Equal (0, Get<Image> ("healthslider").fillAmount);
		Assert.Equal (1, Logged ("OnGameOver"));
		Assert.Equal ("Game Over", Text ("LevelStatusText"));
	}

	[Fact]
	public void Bullets_damage_the_player_on_foot_and_barrels () {
		PlayOnFoot ();
		// One bullet removes the barrel, and one bullet ends the game on foot.
		Run ("hit Bullet Barrel");
		Assert.False (Shown ("Barrel"));
		Run ("hit Bullet Player", "wait 2");
		Assert.Equal ("Game Over", Text ("LevelStatusText"));
	}

	[Theory]
	[InlineData ("Passenger", 3)]
	[InlineData ("Runner", 2)]
	public void A_hostage_dies_on_its_last_hit_once_and_the_game_is_over (string hostage, int hits) {
		Play ("Primary", 1);
		// Hits before the last must not trigger Die; Passenger dies on the third hit and Runner on
		// the second.
		for (int hit = 1; hit < hits; hit++) {
			Run (hostage + " ApplyDamage 10");
		}
		Assert.False (Get<Animator> (hostage).values.ContainsKey ("Die"));
		// The extra hit after death still yields a single OnGameOver.
		Run (hostage + " ApplyDamage 10", hostage + " ApplyDamage 10", "wait 5");
		Assert.Equal (true, Get<Animator> (hostage).values ["Die"]);
		Assert.Equal (1, Logged ("OnGameOver"));
		Assert.Equal ("You have killed the Hostage \n be carefull next time", Text ("LevelStatusMsg"));
	}

	[Fact]
	public void A_kill_adds_score_and_bonus_and_the_hit_text_fades () {
		Play ("Primary", 1);
		Run ("Enemy 1 ApplyDamage 100");
		Assert.Equal ("100", Text ("scoreTxt"));
		Assert.Equal (100, PlayerPrefs.GetInt ("PlayerGameScore"));
		Assert.Equal (20, PlayerPrefs.GetInt ("LevelBonus"));
		Assert.Equal ("Kill Shot", Text ("hitText"));
		Assert.Equal (1, Get<Text> ("hitText").alpha);
		Run ("wait 2.1");
		Assert.Equal (0, Get<Text> ("hitText").alpha);
	}

	[Fact]
	public void Pause_stops_time_and_its_menu_replays_or_goes_home () {
		Play ("Primary", 1);
		Run ("GamePlay Hud pause");
		string timer = Text ("GameTimerTxt");
		Run ("wait 3");
		Assert.True (Shown ("PauseMenu"));
		// Paused time keeps the timer text fixed through the wait.
		Assert.Equal (timer, Text ("GameTimerTxt"));
		GamePlayController first = Object.FindObjectOfType<GamePlayController> ();
		Run ("GamePlay pauseButtonsAction replay");
		// Replay builds a new controller and resets timeScale to 1.
		Assert.NotSame (first, Object.FindObjectOfType<GamePlayController> ());
		Assert.Equal (1, Time.timeScale);
		Run ("GamePlay Hud pause", "GamePlay pauseButtonsAction main");
		Assert.Equal ("Main", Application.loadedLevelName);
	}
}
