using UnityEngine;

/// <summary>
/// An enemy in one step of a level. Weapons send ApplyDamage; with no health left it dies once,
/// pays its score and bonus and tells the level manager, which counts the enemies left.
/// </summary>
public class TerroristController : MonoBehaviour {
	public float health = 100;
	public int score = 100;
	public int bonus = 20;
	Animator animator;
	bool isDead;
	void Awake () {
		animator = GetComponent<Animator> ();
	}
	public void getAlert () {
		animator.SetBool ("Alert", true);
	}
	public void ApplyDamage (float damage) {
		if (isDead) {
			return;
		}
		health -= damage;
		if (health <= 0) {
			isDead = true;
			animator.SetBool ("Die", true);
			GamePlayController GC = FindObjectOfType<GamePlayController> ();
			GC.getHitPoint ("Kill");
			GC.addScoreBonus (score, bonus);
			FindObjectOfType<uh_LevelManager> ().EnemyDie ();
		}
	}
}
