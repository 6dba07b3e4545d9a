// The example's scenes, built in code as Unity's scene files hold them: objects, scripts and
// Inspector values. Art and UI elements that the scripts only show are blank placeholders.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// Application.LoadLevel finds a scene through these build indices by way of Host.SceneAt, and
	/// SceneManager.LoadScene finds it by name.
	/// </summary>
	public static void Register () {
		Host.AddScene ("Main", 0, MainScene);
		Host.AddScene ("GamePlay", 1, GamePlayScene);
		// Stand-in for the sign-in leaderboard service: an empty scene.
		Host.AddScene ("Leaderboard", 3, () => { });
	}

	/// <summary>
	/// Host runs this with its building flag set, so AddComponent and SetActive wake no script
	/// here; Host.LoadNow wakes every object only after the whole scene is built.
	/// </summary>
	static void MainScene () {
		GameObject canvas = Make ("Canvas", null);
		ButtonClickActions buttons = canvas.AddComponent<ButtonClickActions> ();
		GameController controller = canvas.AddComponent<GameController> ();
		canvas.AddComponent<UIManager> ();
		canvas.AddComponent<MissionSelection> ();
		canvas.AddComponent<AudioSource> ();
		// Only MainMenu starts active, which matches GameController's starting current menu; Menu
		// and OpenMenu find these objects by name, so the names must match the strings the buttons
		// pass.
		controller.menus = new[] { "MainMenu", "MissionSelection", "SeasonSelection", "StorePage", "SkinPage", "Tasks", "GunStore", "Settings", "GameStore" }
			.Select (name => Make (name, canvas.transform, name == "MainMenu")).ToArray ();
		GameObject tasks = Menu (controller, "Tasks");
		controller.tasks = new[] { Make ("DailyTasks", tasks.transform), Make ("GameAch", tasks.transform, false) };
		// The popup is built and filled as a scene object, then Host.Prefab takes it and its
		// placeholder children out of the scene, and Instantiate copies it.
		GameObject popup = Make ("PopUp", null);
		Fill (popup.AddComponent<GenericPopUp> (), popup.transform);
		popup.AddComponent<AudioSource> ();
		controller.popup = Host.Prefab (popup);
		// Fill comes after the fields set above, because it fills only null fields; run earlier,
		// it would make popup a blank placeholder instead of the prefab.
		Fill (controller, canvas.transform);

		buttons.MusicSource = Make ("MusicSource", null).AddComponent<AudioSource> ();
		buttons.MusicSource.clip = new AudioClip { name = "Music" };
		buttons.MG = Make ("MoreGames", canvas.transform, false);
		buttons.canvasObj = canvas;
		// The settings placeholders sit under the Settings menu, so they show and hide with it.
		Fill (buttons, Menu (controller, "Settings").transform);

		// Both store menus take SkinPage as their skin panel, so one object serves both.
		Store (Menu (controller, "StorePage"), Menu (controller, "SkinPage"));
		GameObject gunStore = Menu (controller, "GunStore");
		Store (gunStore, Menu (controller, "SkinPage"));
		// The page names keep their spaces ("MK 11", "M4A 1") because openGunName compares them
		// with the exact gun name; every page starts hidden.
		gunStore.AddComponent<GunStore> ().gunPages = new[] { "M1911", "MP5", "M4", "Shotgun", "MK 11", "M4A 1" }
			.Select (name => Make (name, gunStore.transform, false)).ToArray ();
	}

	static GameObject Menu (GameController controller, string name) {
		return controller.menus.First (menu => menu.name == name);
	}

	/// <summary>
	/// PurchaseTimeUp and its ItemName text are set by hand, so Fill makes placeholders under the
	/// menu only for the other null fields.
	/// </summary>
	static void Store (GameObject menu, GameObject skins) {
		GunStoreUICnotroller store = menu.AddComponent<GunStoreUICnotroller> ();
		store.SkinPanel = skins;
		store.PurchaseTimeUp = Make ("PurchaseTimeUp", menu.transform, false);
		store.ItemName = Make ("ItemName", store.PurchaseTimeUp.transform).AddComponent<Text> ();
		Fill (store, menu.transform);
		// Fill makes its placeholders active, so the three store popups are hidden afterwards.
		foreach (GameObject popup in new[] { store.NotEnoughMoney, store.EarnedCash, store.VideoNotAvaible }) {
			popup.SetActive (false);
		}
	}

	static void GamePlayScene () {
		GameObject canvas = Make ("Canvas", null);
		GameObject fpsCanvas = Make ("FPSCanvas", canvas.transform);
		GunSelectionScript gunSelection = Make ("GunSelection", fpsCanvas.transform).AddComponent<GunSelectionScript> ();

		GameObject gamePlay = Make ("GamePlay", null);
		GamePlayController game = gamePlay.AddComponent<GamePlayController> ();
		gamePlay.AddComponent<AudioSource> ();
		game.Musics = Make ("Music", null).AddComponent<AudioSource> ();
		// Both canvas fields hold the same object.
		game.Canvas_Obj = game.CanvasObj = canvas;
		game.ref_GunSelectionScript = gunSelection;
		game.LevelStatusAudios = new[] { new AudioClip { name = "MissionComplete" }, new AudioClip { name = "MissionFailed" } };
		game.pauseMenu = Host.Prefab (Make ("PauseMenu", null));
		// The object stays in the field but is also registered as a prefab, which takes it out of
		// the scene's objects, so it is not woken unless copied.
		game.LoadingObj = Make ("LoadingObj", null);
		game.LoadingObj.AddComponent<Loading> ();
		Host.Prefab (game.LoadingObj);
		game.MissionStatusPopUp = Make ("MissionStatusPopUp", canvas.transform, false);
		game.LevelStatusText = Make ("LevelStatusText", game.MissionStatusPopUp.transform).AddComponent<Text> ();
		game.LevelStatusMsg = Make ("LevelStatusMsg", game.MissionStatusPopUp.transform).AddComponent<Text> ();
		Fill (game, canvas.transform);

		GameObject heli = Make ("HeliPlayer", null);
		heli.tag = "HeliPlayer";
		Fill (heli.AddComponent<HeliHealthController> (), canvas.transform);
		hoMove mover = heli.AddComponent<hoMove> ();

		GameObject player = Make ("Player", null);
		player.tag = "Player";
		FPSPlayer fpsPlayer = player.AddComponent<FPSPlayer> ();
		// The agent can be added before or after InputControl, whose Awake looks it up, because no
		// Awake runs until the scene is built.
		player.AddComponent<NavMeshAgent> ();
		PlayerWeapons weapons = player.AddComponent<PlayerWeapons> ();
		// These weapons are children of the player and start active; InputControl and MainMenu
		// switch them by their index in this order.
		weapons.weaponOrder = new[] { "Shotgun", "MP5", "M4", "AK47" }.Select (name => Make (name, player.transform)).ToArray ();
		InGameController inGame = Make ("InGame", null).AddComponent<InGameController> ();
		inGame.inputcontroller = player.AddComponent<InputControl> ();
		inGame.menucontroller = player.AddComponent<MainMenu> ();
		inGame.playerweapons = weapons;
		inGame.cameraconroller = player.AddComponent<CameraControl> ();
		inGame.visiblebody = player.AddComponent<VisibleBody> ();
		inGame.ref_GunSelectionScript = gunSelection;
		inGame.ref_FPSPlayer = fpsPlayer;

		// The two hostages differ only in name; each one's placeholders go under itself.
		foreach (string name in new[] { "Passenger", "Runner" }) {
			GameObject hostage = Make (name, null);
			Fill (hostage.AddComponent<Passenger> (), hostage.transform);
			hostage.AddComponent<AudioSource> ();
			hostage.AddComponent<Animator> ();
			hostage.AddComponent<BoxCollider> ();
		}
		Make ("Barrel", null).AddComponent<ExplosiveObject> ();
		GameObject bullet = Make ("Bullet", null);
		bullet.AddComponent<Rigidbody> ();
		bullet.AddComponent<bulletNormal> ().Damage = 300;
		// The bullet is a prefab, so "hit Bullet <object>" fires a fresh copy of it.
		Host.Prefab (bullet);

		uh_LevelManager levels = Make ("LevelManager", null).AddComponent<uh_LevelManager> ();
		levels.SP_Move = mover;
		levels.Player = player;
		levels.Heli_Player = heli;
		levels.ref_InputControl = inGame.inputcontroller;
		levels.ref_GamePlayController = game;
		levels.ref_GunSelectionScript = gunSelection;
		levels.FPSCanvas = fpsCanvas;
		levels.FPSObjects = new[] { player };
		// Five root waypoints, "WayPoints 1" to "WayPoints 5"; only their transforms are kept.
		levels.HeliWayPoints = Enumerable.Range (1, 5).Select (i => Make ("WayPoints " + i, null).AddComponent<PathManager> ().transform).ToArray ();
		// Six levels, "Level 1" to "Level 6", each built by Level.
		levels.TotalLevel = Enumerable.Range (1, 6).Select (Level).ToArray ();
		Fill (levels, canvas.transform);
	}

	/// <summary>
	/// Two steps of two enemies, Enemy 1 to Enemy 4, with a start point and one player position a step.
	/// </summary>
	static uh_LevelManager.Levels Level (int number) {
		// The level starts inactive, so its enemies are not active in the hierarchy and their
		// Awake waits until the level is activated.
		GameObject level = Make ("Level " + number, null, false);
		uh_LevelManager.LevelSteps steps = new uh_LevelManager.LevelSteps ();
		steps.CurrentLevel = level;
		steps.PlayerStartingPoint = Make ("Start", level.transform).transform;
		steps.Enemies = new GameObject[2];
		steps.PlayerPosition = new Transform[2];
		for (int step = 0; step < 2; step++) {
			// Enemies are numbered across steps: step 0 holds Enemy 1 and 2 (0 * 2 + 1, 0 * 2 +
			// 2), step 1 holds Enemy 3 and 4.
			steps.Enemies [step] = Make ("Step " + (step + 1), level.transform);
			for (int i = 1; i <= 2; i++) {
				GameObject enemy = Make ("Enemy " + (step * 2 + i), steps.Enemies [step].transform);
				enemy.AddComponent<Animator> ();
				enemy.AddComponent<TerroristController> ();
			}
			steps.PlayerPosition [step] = Make ("Position " + (step + 1), level.transform).transform;
			// The player positions lie at z = 10 and z = 20.
			steps.PlayerPosition [step].position = new Vector3 (0, 0, 10 * (step + 1));
		}
		return new uh_LevelManager.Levels { LevelName = "Level " + number, Level = steps };
	}

	/// <summary>
	/// A null parent makes a root object; SetParent with false keeps the local values.
	/// </summary>
	static GameObject Make (string name, Transform parent, bool active = true) {
		GameObject g = new GameObject (name);
		g.transform.SetParent (parent, false);
		// While a scene is built, SetActive only records the flag.
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// Sets each unset public field of a script that holds art or UI to a blank placeholder named
	/// after the field, under the given parent.
	/// </summary>
	static void Fill (MonoBehaviour script, Transform parent) {
		// Only public fields that are still null are filled; arrays, numbers and fields already
		// set are left alone.
		foreach (FieldInfo field in script.GetType ().GetFields ().Where (f => f.GetValue (script) == null)) {
			if (field.FieldType == typeof(AudioClip)) {
				field.SetValue (script, new AudioClip { name = field.Name });
			} else if (field.FieldType == typeof(GameObject)) {
				field.SetValue (script, Make (field.Name, parent));
			} else if (new[] { typeof(Text), typeof(Image), typeof(Toggle) }.Contains (field.FieldType)) {
				GameObject placeholder = Make (field.Name, parent);
				// AddComponent is called by reflection because the component type is known only
				// from the field.
				field.SetValue (script, typeof(GameObject).GetMethod ("AddComponent").MakeGenericMethod (field.FieldType).Invoke (placeholder, null));
			}
		}
	}
}
