using UnityEngine;

/// <summary>
/// Buttons of the SeasonSelection and MissionSelection menus. Stores the choice that
/// ButtonClickActions and GamePlayController read: "GPSeason", "GPSeries" and season + series +
/// "_Level". A level is open while it is below the series' "_LevelComp" counter, which starts at 2
/// (level 1 open) and which a completed level advances.
/// </summary>
public class MissionSelection : MonoBehaviour {
	public void SelectSeason (string season) {
		PlayerPrefs.SetString ("GPSeason", season);
	}
	public void SelectSeries (string series) {
		PlayerPrefs.SetString ("GPSeries", series);
		if (!PlayerPrefs.HasKey (SeriesKey () + "_LevelComp")) {
			PlayerPrefs.SetInt (SeriesKey () + "_LevelComp", 2);
		}
	}
	public void SelectLevel (int level) {
		if (level < PlayerPrefs.GetInt (SeriesKey () + "_LevelComp")) {
			PlayerPrefs.SetInt (SeriesKey () + "_Level", level);
		} else {
			print ("Level " + level + " is locked");
		}
	}
	string SeriesKey () {
		return PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries");
	}
}
