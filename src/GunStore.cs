using UnityEngine;

/// <summary>
/// Gun store menu: one page a gun, each named as the gun popups name the gun, spaces included.
/// </summary>
public class GunStore : MonoBehaviour {
	public GameObject[] gunPages;
	public void openGunName (string GunName) {
		foreach (GameObject page in gunPages) {
			page.SetActive (page.name == GunName);
		}
	}
}
