/*
 * Tracks a bystander's hits and ends the game when one is killed. On death it sets
 * GamePlayController.IsHostageKill and starts its game-over coroutine after 0.3 seconds.
 */
using UnityEngine;
using System.Collections;

public class Passenger : MonoBehaviour {

	bool Life_Check;

	TerroristController terrorist_controller;

	/// <summary>
	/// Hits the passenger survives. An object named "Runner" gets 1 instead of 2.
	/// </summary>
	int Life=2;

	public AudioClip PassengerHit;
	public AudioClip PassengerDied;

	public GameObject Passenger_Hit_Msg;

	GamePlayController GC;

	public Animator animator;

	public GameObject BlackScreen;

	void Start () {

		animator = GetComponent<Animator> ();

		if (gameObject.name == "Runner") {
			Life = 1;
		}

		terrorist_controller = FindObjectOfType<TerroristController> ();

		GC = FindObjectOfType<GamePlayController> ();

		gameObject.GetComponent<BoxCollider> ().size = new Vector3 (0.3f, 1,0.3f);

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// The Damage amount is not read, so each call counts as one hit. With Life 2, the first two
	/// hits play the hit sound and the third kills. A "Runner" dies on its second hit.
	/// </summary>
	public void ApplyDamage(float Damage)
	{
		if (Life > 0) {
			Life--;
			Passenger_hitSound ();
		}else
		{
			if(!Life_Check){
				Passenger_Died ();
			animator.SetBool ("Die", true);

				// Death runs once, for every passenger.
				Life_Check = true;
			}
		}
	}

	public void Passenger_hitSound(){

		gameObject.GetComponent<AudioSource> ().PlayOneShot (PassengerHit);
	}

	public void Passenger_Died(){
		StartCoroutine (Screen_Active ());
		gameObject.GetComponent<AudioSource> ().PlayOneShot (PassengerDied);
		StartCoroutine (Passenger_Died_GameFailed ());
		}

	IEnumerator Passenger_Died_GameFailed(){
		yield return new WaitForSeconds (1);

		Debug.Log ("You hit the public");
	}

	/// <summary>
	/// Sets the hostage-kill flag at once. Game over starts 0.3 seconds later, after two waits of
	/// 0.15 seconds each.
	/// </summary>
	public IEnumerator Screen_Active (){
	
		GC.IsHostageKill = true;

		yield return new WaitForSeconds (0.15f);

		yield return new WaitForSeconds (0.15f);

		StartCoroutine (GC.OnGameOver ());

	}

	public void GAmeWonAni(){
		animator.SetTrigger ("Won");
	}
}
