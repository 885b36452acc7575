/*
 * Plays the ostrich attack animation at most every timeBetweenAttacks seconds while
 * OstrichAI.attack is set and the EnemyHealth on this object has health left. Damage follows 0.3 s
 * later, and only if both sides are still alive and the ostrich is still attacking.
 */
using UnityEngine;
using System.Collections;
using Carpet;

namespace Enemy
{
	public class OstrichAttack : MonoBehaviour
	{
		public float timeBetweenAttacks = 1f;
		public int attackDamage = 10;

		GameObject player;
		Animator anim;
		EnemyHealth enemyHealth;
		OstrichAI ostrichAI;
		bool playerInRange;
		float timer;
		PlayerHealth playerHealth;


		void Start ()
		{
			anim = GetComponent<Animator> ();
			ostrichAI = GetComponent<OstrichAI> ();
			enemyHealth = GetComponent<EnemyHealth> ();
		}

		void Update ()
		{
			if (!player) {
				player = GameObject.FindGameObjectWithTag ("Player");
				// Each frame searches for a "Player"-tagged object until one exists.
				if (!player)
					return;
				playerHealth = player.GetComponent<PlayerHealth> ();
			} else {
				timer += Time.deltaTime;

				if (timer >= timeBetweenAttacks && ostrichAI.attack && enemyHealth.currentHealth > 0) {
					anim.SetTrigger ("attack");
					StartCoroutine (Attack ());
					// Resetting after the coroutine starts makes the next swing wait a full
					// interval.
					timer = 0f;
				}
			}
		}

		IEnumerator Attack ()
		{
			yield return new WaitForSeconds (0.3f);
			// The checks are repeated after the delay, because either side may have died or
			// stopped attacking during the swing.
			if (enemyHealth.currentHealth > 0 && playerHealth.currentHealth > 0.0f && ostrichAI.attack) {				
				playerHealth.TakeDamage (attackDamage); 
			}
		}
	}
}
