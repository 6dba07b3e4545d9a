// Stand-in for the first-person kit (FPSPlayer, PlayerWeapons, MainMenu, InputControl,
// ExplosiveObject, CameraControl, VisibleBody): only the members that the project calls, written
// from its callers. There is no camera, input or physics: weapons are shown and hidden, the player
// is sent to a point, and damage is counted.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
	public float hitPoints = 100;

	/// <summary>At no hit points left the player dies once, and the game is over.</summary>
	public void ApplyDamage (float damage, Transform attacker, bool isMeleeDamage)
	{
		if (hitPoints <= 0) {
			return;
		}
		hitPoints -= damage;
		if (hitPoints <= 0) {
			print (name + " died");
			FindObjectOfType<GamePlayController> ().PlayerDead ();
		}
	}
}

public class PlayerWeapons : MonoBehaviour
{
	public GameObject[] weaponOrder;
}

public class MainMenu : MonoBehaviour
{
	public void LoadAllWeapon ()
	{
		foreach (GameObject weapon in FindObjectOfType<PlayerWeapons> ().weaponOrder) {
			weapon.SetActive (true);
		}
	}
}

/// <summary>On the player: the weapon in hand and the way to the player's next point.</summary>
public class InputControl : MonoBehaviour
{
	PlayerWeapons weapons;
	NavMeshAgent agent;
	int inHand;

	void Awake ()
	{
		SetInitailReferences ();
	}

	public void SetInitailReferences ()
	{
		weapons = FindObjectOfType<PlayerWeapons> ();
		agent = GetComponent<NavMeshAgent> ();
	}

	/// <summary>The gun chosen at gun selection.</summary>
	public string GetGunName ()
	{
		return PlayerPrefs.GetString ("SelectedGun");
	}

	public void ChangeWeapon (int index)
	{
		inHand = index;
		for (int i = 0; i < weapons.weaponOrder.Length; i++) {
			weapons.weaponOrder [i].SetActive (i == index);
		}
	}

	public void RemoveAllWeapons ()
	{
		ChangeWeapon (inHand);
	}

	public string GetNextGunNumber ()
	{
		return weapons.weaponOrder [(inHand + 1) % weapons.weaponOrder.Length].name;
	}

	public void SetPlayerDest (Transform point)
	{
		agent.SetDestination (point.position);
	}
}

public class ExplosiveObject : MonoBehaviour
{
	public float hitPoints = 50;

	/// <summary>At no hit points left it explodes once, and is gone.</summary>
	public void ApplyDamage (float damage)
	{
		if (hitPoints <= 0) {
			return;
		}
		hitPoints -= damage;
		if (hitPoints <= 0) {
			print (name + " explodes");
			gameObject.SetActive (false);
		}
	}
}

public class CameraControl : MonoBehaviour
{
}

public class VisibleBody : MonoBehaviour
{
}
