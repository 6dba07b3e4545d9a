/*
 * Loads and selects the player's starting weapon on levels 5 and up, and loads it again whenever
 * GunSelectionScript raises GunSelectionClicked. The gun name chosen in InputControl is matched
 * against PlayerWeapons.weaponOrder to find its index.
 */
using UnityEngine;
using System.Collections;

public class InGameController : MonoBehaviour
{

	public InputControl inputcontroller; 
	public MainMenu menucontroller; 
	public PlayerWeapons playerweapons; 
	public CameraControl cameraconroller; 
	public VisibleBody visiblebody; 
	public GunSelectionScript ref_GunSelectionScript;
	public FPSPlayer ref_FPSPlayer;
	GamePlayController ref_Game;
	int WeaponIndex=1;
	void Start ()
	{
		if (ref_FPSPlayer == null) {
			Debug.LogError("FPSPlayer Should not be Null");
		}
		// Below level 5 no weapon is loaded at start, so the method ends here.
		if (ref_Game.level < 5) {
			return;
		}
		SetInitialRefernce ();
		UpdateWeaponIndex ();
		StartCoroutine (GunLoadatStart ());
	}
	void SetInitialRefernce(){
		if (ref_GunSelectionScript == null) {
			ref_GunSelectionScript = FindObjectOfType <GunSelectionScript> ();
		}
	}
	void LoadAll(){
		print ("Load All Called");
		inputcontroller.SetInitailReferences ();
		UpdateWeaponIndex ();
		StartCoroutine (GunLoadatStart ());
	}
	void OnEnable(){
		ref_Game = FindObjectOfType <GamePlayController>();
		// OnEnable runs before Start, so ref_Game is set here for Start to use.
		ref_GunSelectionScript.GunSelectionClicked += LoadAll;
	}
	void OnDisable(){
		ref_GunSelectionScript.GunSelectionClicked -= LoadAll;	
	}
	void UpdateWeaponIndex(){
		for (int i=0; i<playerweapons.weaponOrder.Length;i++)
		{
			if (playerweapons.weaponOrder[i].gameObject.name.Equals(inputcontroller.GetGunName()))
			{
				WeaponIndex=i;
				print("found");
			}
		}
	}
	IEnumerator GunLoadatStart()
	{
		// Half a second passes before the weapons load and the gun is switched; 1.5 seconds later
		// RemoveAllWeapons runs.
		yield return new WaitForSeconds(.5f);
		menucontroller.LoadAllWeapon();  
		inputcontroller.ChangeWeapon(WeaponIndex);  
		yield return new WaitForSeconds(1.5f);
		inputcontroller.RemoveAllWeapons();
	}

	public void ChangeWeapon(){
	// Uses the same lookup as UpdateWeaponIndex, but for the next gun that InputControl reports,
	// and then switches to it.
	string GunName=	inputcontroller.GetNextGunNumber ();
		for (int i=0; i<playerweapons.weaponOrder.Length;i++)
		{
			if (playerweapons.weaponOrder[i].gameObject.name.Equals(GunName))
			{
				WeaponIndex=i;
				print("found");
			}
		}
		inputcontroller.ChangeWeapon(WeaponIndex);
	}
}
