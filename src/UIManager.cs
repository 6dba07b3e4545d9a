/*
 * Starts play by loading the GamePlay scene when PlayGame is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour {
	public void PlayGame () {
		SceneManager.LoadScene ("GamePlay");
	}
}
