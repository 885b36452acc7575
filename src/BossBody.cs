/*
 * Deals contact damage to the player while this trigger overlaps them. The trigger callbacks store
 * the player's PlayerHealth and an in-range flag, and Update adds frame time and calls Attack once
 * timeBetweenAttacks has passed.
 */
using UnityEngine;
using Carpet;

public class BossBody : MonoBehaviour {

	public float attackDamage = 10f;
	public float timeBetweenAttacks = 0.5f;

	private PlayerHealth playerHealth;
	private bool playerInRange;
	private float timer;

	void Update () {
		timer += Time.deltaTime;
		// The timer keeps growing while the player is away, so the first hit comes on the first
		// Update after the player enters.
		if (timer >= timeBetweenAttacks && playerInRange) {
			Attack ();
		}
	}

	void Attack () {
		timer = 0f;
		if (playerHealth.currentHealth > 0.0f) {
			playerHealth.TakeDamage(attackDamage);
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.gameObject.tag == "Player") {
			playerHealth = other.GetComponent<PlayerHealth> ();
			playerInRange = true;
		}
	}

	void OnTriggerStay2D (Collider2D other) {
		if (other.gameObject.tag == "Player") {
			playerHealth = other.GetComponent<PlayerHealth> ();
			playerInRange = true;
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if (other.gameObject.tag == "Player") {
			playerInRange = false;
		}
	}
}
