using UnityEngine;
using System.Collections;
using Carpet;

namespace Enemy
{
	/// <summary>
	/// Timed bite while AligatorPlatform reports the player on its platform. Needs AligatorHealth
	/// on the same object.
	/// </summary>
	public class Aligator : MonoBehaviour
	{
		public float timeBetweenAttacks = 1f;
		public int attackDamage = 10;
		[HideInInspector] public bool playerOnPlatform;

		GameObject player;
		Animator anim;
		AligatorHealth aligatorHealth;
		float timer;
		PlayerHealth playerHealth;

		void Start ()
		{
			anim = GetComponent<Animator> ();
			aligatorHealth = GetComponent<AligatorHealth> ();
		}

		void Update ()
		{
			if (!player) {
				player = GameObject.FindGameObjectWithTag ("Player");
				if (!player)
					return;
				playerHealth = player.GetComponent<PlayerHealth> ();
			} else {
				timer += Time.deltaTime;

				if (timer >= timeBetweenAttacks && playerOnPlatform && !aligatorHealth.isDead) {
					anim.SetTrigger ("attack");
					StartCoroutine (Attack ());
					timer = 0f;
				}
			}
		}

		IEnumerator Attack ()
		{
			// Damage lands 0.3 s after the trigger, unless the player left or either side died.
			yield return new WaitForSeconds (0.3f);
			if (!aligatorHealth.isDead && playerHealth.currentHealth > 0.0f && playerOnPlatform) {
				playerHealth.TakeDamage (attackDamage);
			}
		}
	}
}
