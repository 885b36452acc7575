/*
 * Drives the ostrich boss's running charge. It starts disabled and turns on after 2 s in Arena
 * scenes, or 8 s otherwise. Update finds the player, then moves horizontally toward them while
 * they are on the side it faces. When the player is level with it or behind it, Update disables
 * itself and runs ChangeFace, which pauses the run animations for 1.5 s, flips face and
 * re-enables. Attacking stops while the player's health is zero or below and resumes while the
 * ostrich has health left.
 */
using UnityEngine;
using System.Collections;

namespace Enemy
{
	public class OstrichAI : MonoBehaviour
	{
		public float moveSpeed = .5f;
		public float startDistance = 10f;
		public float timeBetweenAttacks = 1f;
		public bool attack;
		public int attackDamage = 10;
		public bool grounded;

		Animator anim;
		Transform target;

		Transform groundCheck;
		public GameObject player;

		OstrichHealth enemyHealth;
		/// <summary>
		/// 1 means it runs toward negative x with the puppet unflipped; -1 means it runs toward
		/// positive x with the puppet flipped.
		/// </summary>
		int face = 1;
		Vector3 localScale;
		Transform centerTransform;
		Carpet.PlayerHealth playerHealth;
		Puppet2D_GlobalControl puppet;

		bool bite;
		public bool changeFace;

		float timer;

		void Awake ()
		{
			anim = GetComponentInChildren<Animator> ();
			enemyHealth = GetComponent<OstrichHealth> ();
			puppet = GetComponentInChildren<Puppet2D_GlobalControl> ();
		}

		void Start ()
		{
			localScale = transform.localScale;
			groundCheck = transform.Find ("groundCheck");
			centerTransform = transform.Find ("center");

			enabled = false;
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.StartsWith ("Arena")) {
				Invoke ("StartBoss", 2f);
			} else {
				Invoke ("StartBoss", 8f);
			}
		}

		void StartBoss ()
		{
			enabled = true;

			attack = true;
			anim.SetBool ("runAttack", true);
			anim.SetBool ("running", true);
		}

		void Update ()
		{
			if (!player) {
				player = GameObject.FindGameObjectWithTag ("Player");
				// Until a "Player"-tagged object exists, each frame ends here without moving.
				if (!player)
					return;
				playerHealth = player.GetComponent<Carpet.PlayerHealth> ();
				target = player.transform;
			} else {
				timer += Time.deltaTime;
				if (!attack) {
					timer = -2;
				}
				// Shifting 1 by the "Ground" layer index builds a mask that hits only that layer.
				grounded = Physics2D.Linecast (transform.position, groundCheck.position, 1 << LayerMask.NameToLayer ("Ground"));

				var dir = target.position - transform.position;
				// Zeroing y keeps the chase horizontal, so the normalized step never climbs or
				// falls.
				dir.y = 0;

				var dist = Vector2.Distance (target.position, centerTransform.position);

				if (attack) {

					if (dir.x < 0 && face == 1) {
						transform.position += dir.normalized * moveSpeed * Time.deltaTime;
						puppet.flip = false;
					} else if (dir.x > 0 && face == -1) {
						transform.position += dir.normalized * moveSpeed * Time.deltaTime;
						puppet.flip = true;
					} else if ((dir.x >= 0 && face == 1) || (dir.x <= 0 && face == -1)) {
						// Disabling stops Update during the turn; the coroutine keeps running on
						// the disabled component and re-enables it afterwards.
						enabled = false;
						StartCoroutine (ChangeFace ());
					}
				}

				if (playerHealth.currentHealth <= 0f) {
					attack = false;
					anim.SetBool ("running", false);
				} else {
					// Attacking resumes only while OstrichHealth is above zero, so a dead ostrich
					// stays stopped.
					if (enemyHealth.currentHealth > 0) {
						attack = true;
					}
				}
			}
		}

		public void AttackWithHead()
		{						
			var dist = Vector2.Distance (target.position, centerTransform.position);
			// Damage applies only when the player is within 1 unit of the center point, measured
			// in 2D.
			if (dist <= 1.0f) {
				playerHealth.TakeDamage (attackDamage);
			}
		}

		/// <summary>
		/// Re-arms the run animations and attack after a 2 s delay.
		/// </summary>
		IEnumerator Attack ()
		{
			yield return new WaitForSeconds (2f);
			attack = true;
			anim.SetBool ("runAttack", true);
			anim.SetBool ("running", true);
		}

		IEnumerator ChangeFace ()
		{
			changeFace = true;
			anim.SetBool ("runAttack", false);
			anim.SetBool ("running", false);
			yield return new WaitForSeconds (1.5f);
			anim.SetBool ("runAttack", true);
			anim.SetBool ("running", true);

			changeFace = false;
			face = face == 1 ? -1 : 1;
			enabled = true;
		}
	}
}
