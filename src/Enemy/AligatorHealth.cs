/*
 * Tracks the aligator boss's health and keeps its bar 1 unit above it. Every hit sets a knockback
 * velocity, while damage lands at most once every 0.2 s. At zero health it notifies the parent
 * BossManager, moves itself to the "DisableOnPlayer" layer, disables its own 2D colliders, plays
 * the die animation, destroys itself after 1 s and drops coins once per manager. The hit animation
 * plays even on the killing blow.
 */
using UnityEngine;
using UnityEngine.UI;
using Carpet;

namespace Enemy
{
	public class AligatorHealth : MonoBehaviour
	{
		public int startingHealth = 100;
		public int currentHealth;
		public float sinkSpeed = 2.5f;
		public AudioClip deathClip;
		public int scoreValue = 10;
		[HideInInspector] public bool isDead;
		public GameObject coin;

		Animator anim;
		AudioSource enemyAudio;
		BoxCollider2D boxCollider;
		bool isSinking;
		Rigidbody2D rigidBody2D;
		Slider healthSlider;
		GameObject healthBar;
		bool activeDamage = true;

		void Start ()
		{
			anim = GetComponent <Animator> ();
			enemyAudio = GetComponent <AudioSource> ();
			boxCollider = GetComponentInChildren<BoxCollider2D>();
			currentHealth = startingHealth;

			healthBar = transform.parent.FindChild ("Canvas").gameObject;

			rigidBody2D = GetComponent<Rigidbody2D> ();
			healthSlider = healthBar.GetComponentInChildren <Slider>();
		}

		public void TakeDamage (int amount, Vector3 hitPoint)
		{
			// Knockback is applied before the damage gate, so hits inside the 0.2 s window still
			// push until the aligator is dead.
			SetForce ((Vector2)hitPoint);

			if (isDead || !activeDamage) {
				return;
			}
			activeDamage = false;
			Invoke ("EnableDamage", 0.2f);

			anim.SetTrigger ("hit");
			currentHealth -= amount;
			// The slider gets raw health, not a percentage; for example, with startingHealth 100,
			// a 30-point hit shows 70.
			healthSlider.value = currentHealth;

			if (currentHealth <= 0) {
				Death ();
			}
		}

		void Update ()
		{
			Vector3 pos = transform.position;
			pos.y += 1f;
			healthBar.transform.position = pos;
		}

		void EnableDamage ()
		{
			activeDamage = true;
		}

		public void SetForce (Vector2 force)
		{
			if (isDead) {
				return;
			}
			if (transform.localScale.x < 0) {
				force.x = -force.x;
			}
			rigidBody2D.velocity = Vector2.zero;
			rigidBody2D.velocity = force;
		}

		public void SetAllCollidersStatus (bool active)
		{
			// Every Collider2D type on this object is switched; colliders on children are not.
			var colliders2d = GetComponents<Collider2D>();
			foreach (var col in colliders2d) {
				col.enabled = active;
			}
		}

		void ChangeLayersRecursively (Transform trans, string name)
		{
			trans.gameObject.layer = LayerMask.NameToLayer (name);
			foreach (Transform child in trans) {
				ChangeLayersRecursively (child, name);
			}
		}

		void Death ()
		{
			BossManager cowVSRhino = GetComponentInParent<BossManager> ();
			cowVSRhino.DeadBus ();

			ChangeLayersRecursively (transform, "DisableOnPlayer");
			SetAllCollidersStatus (false);

			isDead = true;
			anim.SetTrigger ("die");
			// Without disabling the script here, Update keeps moving the bar until destruction.
			Destroy (gameObject, 1f);
			if (!GetComponentInParent<BossManager> ().insertCoin) {
				InsertCoin ();
			}
		}

		void InsertCoin ()
		{
			for (int i = 0; i < 20; i++) {
				// Twenty coins spawn at the aligator's position, each with its own random push.
				GameObject	c = Instantiate (coin, transform.position, coin.transform.rotation);
				Vector2 force = new Vector2 (UnityEngine.Random.Range (1f, -1f), UnityEngine.Random.Range (1f, 0.5f));
				c.GetComponent<Rigidbody2D> ().AddForce (force);
			}

			// Marks the manager so that later boss deaths under it skip the coin burst.
			GetComponentInParent<BossManager> ().insertCoin = true;
		}
	}
}
