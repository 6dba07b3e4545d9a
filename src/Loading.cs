using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading screen of the pause menu. It loads the scene at once, without waiting on game time, so
/// it works while the game is paused (Time.timeScale is 0).
/// </summary>
public class Loading : MonoBehaviour {
	public void levelName (string name) {
		SceneManager.LoadScene (name);
	}
}
