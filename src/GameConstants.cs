using UnityEngine;

/// <summary>
/// Progress kept in PlayerPrefs: the daily mission's status and the finished contracts.
/// </summary>
public class GameConstants {
	public static void setDailyMission (string status) {
		PlayerPrefs.SetString ("DailyMission", status);
	}
	public static void setGameContracts () {
		PlayerPrefs.SetInt ("GameContracts", PlayerPrefs.GetInt ("GameContracts") + 1);
	}
}
