using UnityEngine;

/// <summary>
/// Gun prices and play times, and the stored play time and grenades. A plain class with one shared
/// instance, so that it is there whatever order the scripts wake in.
/// </summary>
public class GunStoreController {
	public static readonly GunStoreController Instance = new GunStoreController ();
	public class GunStats {
		public string GunName;
		public int CashToBuyTime;
		// Seconds of play time that one purchase adds.
		public float TotalBuyTime;
	}
	public GunStats[] AllGunsStat = {
		new GunStats { GunName = "Shotgun", CashToBuyTime = 100, TotalBuyTime = 300 },
		new GunStats { GunName = "MP5", CashToBuyTime = 200, TotalBuyTime = 300 },
		new GunStats { GunName = "M4", CashToBuyTime = 300, TotalBuyTime = 300 },
		new GunStats { GunName = "AK47", CashToBuyTime = 400, TotalBuyTime = 300 }
	};
	public int CashToBuyGrenade = 150;
	// Grenades that one purchase adds.
	public int GrenadeCount = 2;
	public float GetGunTime (string GunName) {
		return PlayerPrefs.GetFloat (GunName + "_Time");
	}
	public int GetGrenadeCount () {
		return PlayerPrefs.GetInt ("GrenadeCount");
	}
}
