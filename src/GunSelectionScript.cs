using UnityEngine;
using System;

/// <summary>
/// Gun selection panel at the start of a level. The chosen gun is stored as "SelectedGun", which
/// the weapon loading reads, and GunSelectionClicked starts the game, the level and the weapons.
/// </summary>
public class GunSelectionScript : MonoBehaviour {
	public event Action GunSelectionClicked;
	public void SelectGun (string GunName) {
		PlayerPrefs.SetString ("SelectedGun", GunName);
		gameObject.SetActive (false);
		if (GunSelectionClicked != null) {
			GunSelectionClicked ();
		}
	}
}
