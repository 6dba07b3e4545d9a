using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Menu controller on the main Canvas. Shows one menu at a time, returns to the one it came from,
/// and keeps "total_cash", "total_gold" and "total_xp" in PlayerPrefs.
/// </summary>
public class GameController : MonoBehaviour {
	public GameObject popup;
	public Text cashTxt;
	public GameObject[] menus;
	public GameObject[] tasks;
	string currentMenu = "MainMenu";
	Stack<string> previousMenus = new Stack<string> ();
	void Start () {
		cashTxt.text = PlayerPrefs.GetInt ("total_cash").ToString ();
	}
	public void OpenMenu (string name) {
		if (name != currentMenu) {
			previousMenus.Push (currentMenu);
		}
		ShowMenu (name);
	}
	/// <summary>
	/// Returns to the menu that the current one was opened from, or MainMenu when there is none.
	/// </summary>
	public void Back () {
		ShowMenu (previousMenus.Count > 0 ? previousMenus.Pop () : "MainMenu");
	}
	void ShowMenu (string name) {
		currentMenu = name;
		foreach (GameObject m in menus) {
			m.SetActive (m.name == name);
		}
	}
	public void OpenTask (string name) {
		foreach (GameObject t in tasks) {
			t.SetActive (t.name == name);
		}
	}
	/// <summary>
	/// A negative amount spends.
	/// </summary>
	public void UpdateCash (int amount) {
		PlayerPrefs.SetInt ("total_cash", PlayerPrefs.GetInt ("total_cash") + amount);
		cashTxt.text = PlayerPrefs.GetInt ("total_cash").ToString ();
	}
	public void UpdateGold (int amount) {
		PlayerPrefs.SetInt ("total_gold", PlayerPrefs.GetInt ("total_gold") + amount);
	}
	public void UpdateXP (int amount) {
		PlayerPrefs.SetInt ("total_xp", PlayerPrefs.GetInt ("total_xp") + amount);
	}
}
