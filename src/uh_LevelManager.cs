/*
 * Sets up each level's enemy waves and counts kills until the level is complete. Levels below 5
 * run as helicopter stages on a waypoint path with the weapon controller canvas. Level 5 and above
 * put the player on foot with a NavMeshAgent and the FPS canvas. Each entry of a level's Enemies
 * array is one step whose children are its enemies. EnemyDie counts kills, opens the next step
 * when one is cleared, and tells GamePlayController when all enemies are dead.
 */
using UnityEngine;
public class uh_LevelManager : MonoBehaviour {
	public hoMove SP_Move;
	[System.Serializable]
	public class LevelSteps{
		public GameObject CurrentLevel;
		public Transform PlayerStartingPoint;
		public GameObject[] Enemies;
		public Transform[] PlayerPosition;

		
	}
	[System.Serializable]
	public class Levels{
		public string LevelName;
		public LevelSteps Level;
	}
	/// <summary>
	/// Indexed directly by the level number from GamePlayController, so an entry must exist for
	/// every level that is played.
	/// </summary>
	public Levels[] TotalLevel;
	public GameObject Player;
	public GameObject Heli_Player;
	public InputControl ref_InputControl;
	MainMenu ref_mainMenu;
	public Transform[] HeliWayPoints;

	public int CurrentStep;
	public int totalLevelStep;
	public int TotalEnemyForCurrentStep;
	public int totalEnemy;
	public int totalEnemyDie;
	int enemyLeft;
	public int currentLevel;
	public GamePlayController ref_GamePlayController;
	public GameObject Weapon_Controller;
	public GameObject WeaponCanvas;
	public GameObject FPSCanvas;
	public bool IsController;
	public GunSelectionScript ref_GunSelectionScript;
	public GameObject[] FPSObjects;
	void Awake(){
		if (ref_GamePlayController == null) {
			ref_GamePlayController=FindObjectOfType<GamePlayController> ();
		}
		if (ref_GunSelectionScript == null) {
			ref_GunSelectionScript=FindObjectOfType <GunSelectionScript>();
		}
	}
	// Use this for initialization
	void Start () {
		currentLevel= ref_GamePlayController.level;
		if (currentLevel < 5) {
			FPSCanvas.SetActive (false);
			Weapon_Controller.SetActive (true);
			WeaponCanvas.SetActive (true);
			SetInitialReference ();
		} else {
			
			Weapon_Controller.SetActive (false);
			WeaponCanvas.SetActive (false);
			FPSCanvas.SetActive (true);
		}
	}
	bool OnlyCallOnce;
	// Update is called once per frame
	void Update () {
		// On the first frame only, FPS-only objects are switched off for helicopter levels.
		if (!OnlyCallOnce) {
			if(currentLevel < 5){
				foreach (GameObject g in FPSObjects) {
					g.SetActive(false);
				}
			}
			OnlyCallOnce=true;
		}
	}
	void OnEnable(){
		ref_GunSelectionScript.GunSelectionClicked += SetInitialReference;
	}
	void OnDisable(){
		ref_GunSelectionScript.GunSelectionClicked -= SetInitialReference;
	}
	void SetInitialReference(){
		totalEnemyDie = 0;
		totalLevelStep = 0;
		totalEnemy = 0;
		CurrentStep = 0;
		foreach (Levels l in TotalLevel) {
			l.Level.CurrentLevel.SetActive(false);
		}
		// Every step group starts hidden; this loop counts the groups as steps, and the next loop
		// sums their children. For example, groups with 3 and 2 children give 2 steps, 5 enemies,
		// and 3 enemies for the first step.
		foreach (GameObject g in TotalLevel[currentLevel].Level.Enemies) {
			g.SetActive(false);
			totalLevelStep++;
		}
		for (int i = 0; i < TotalLevel[currentLevel].Level.Enemies.Length; i++) {
			totalEnemy+=TotalLevel[currentLevel].Level.Enemies[i].transform.childCount;
		}
		TotalEnemyForCurrentStep=TotalLevel[currentLevel].Level.Enemies [CurrentStep].transform.childCount;
		TotalLevel[currentLevel].Level.CurrentLevel.SetActive (true);
		TotalLevel[currentLevel].Level.Enemies [CurrentStep].SetActive (true);


		if (currentLevel < 5) {
			// Helicopter levels pick their path from HeliWayPoints by level index, so that array
			// needs an entry for each such level.
			SP_Move.SetPath(HeliWayPoints[currentLevel].GetComponent<PathManager>());
			Player.GetComponent<NavMeshAgent> ().enabled = false;
		} else {
			Player.transform.position = TotalLevel [currentLevel].Level.PlayerStartingPoint.position;
			Player.transform.rotation = TotalLevel [currentLevel].Level.PlayerStartingPoint.rotation;
			Player.GetComponent<NavMeshAgent> ().enabled = true;
			// After 3 seconds the player is sent to the first step's position.
			Invoke ("WaitForWeaponToLoad", 3f);
		}
		enemyLeft = totalEnemy;
		ref_GamePlayController.UpdateProgressText(enemyLeft);
		// Level 0 enemies are not alerted at start; from level 1 onward they are alerted after 5
		// seconds.
		if (currentLevel >=1) {
			Invoke ("AlertEnemeies", 5f);
		}
	}
	public void WaitForWeaponToLoad(){
		ref_InputControl.SetPlayerDest (TotalLevel [currentLevel].Level.PlayerPosition [CurrentStep]);
	}
	public void AlertEnemeies(){
		TerroristController[] total= FindObjectsOfType <TerroristController>();
		foreach (TerroristController t in total) {
			t.getAlert();
		}
	}
	public void EnemyDie(){
		totalEnemyDie++;
		enemyLeft--;
		ref_GamePlayController.UpdateProgressText(enemyLeft);
		// Level completion is checked before the step counter, so the last kill ends the level
		// instead of opening another step.
		if (totalEnemyDie >= totalEnemy) {
			ref_GamePlayController.UpdateProgressText(0);
			ref_GamePlayController.LevelCompleted ();
		} else {
			TotalEnemyForCurrentStep--;
			if (TotalEnemyForCurrentStep<=0){
				StartNextStep();
			}
		}
	}
	public void StartNextStep(){
		
		CurrentStep++;
		// Once past the last step nothing happens; activation and the 2 second alert only follow
		// while steps remain.
		if (CurrentStep < totalLevelStep) {
			TotalEnemyForCurrentStep = TotalLevel [currentLevel].Level.Enemies [CurrentStep].transform.childCount;
			TotalLevel [currentLevel].Level.Enemies [CurrentStep].SetActive (true);
			if (currentLevel >= 5) {
				ref_InputControl.SetPlayerDest (TotalLevel [currentLevel].Level.PlayerPosition [CurrentStep]);
			}
			Invoke("AlertEnemeies",2f);
		}
		
	}
}
