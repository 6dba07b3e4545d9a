/*
 * Tracks a helicopter's health out of 900, shows it as the fill of an image, and reports the
 * player dead to GamePlayController once health reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeliHealthController : MonoBehaviour {
	private float Health= 900;
	public GamePlayController GC;
	public Image healthslider;
	bool isGameOver= false;
	void Start () {
		if (GC == null) {
			GC = FindObjectOfType <GamePlayController>();
		}
	}
	public void Applydamage(float damage ){

		if (Health < 0) {
			return;
		}
		Health -=  damage;
		healthslider.fillAmount=Health/900;
		if (Health<= 0 && !isGameOver) {
			Health = 0;
			Death();
			isGameOver= true;
		}
	}



	public void Death(){
		GC = FindObjectOfType <GamePlayController>();
		GC.PlayerDead ();
	}

}
