/*
 * Tracks the cow rider boss's health and keeps its bar above it. Hits are ignored while CowRider
 * is winding up or charging. Otherwise a hit sets a knockback velocity and applies damage at most
 * once every 0.2 s. At zero health it notifies the parent BossManager, moves itself to the
 * "DisableOnPlayer" layer, disables its own box colliders, plays the die animation, destroys
 * itself after 1 s, drops coins once per manager and, in Arena scenes, adds 20 score.
 */
using UnityEngine;
using UnityEngine.UI;
using Carpet;
using UnityEngine.SceneManagement;

public class CowRiderHealth : MonoBehaviour {

	public int startingHealth = 100;
	public int currentHealth;
	public float sinkSpeed = 2.5f;
	public AudioClip deathClip;
	public int scoreValue = 10;
	[HideInInspector]
	public bool isDead;
	public GameObject coin;

	Animator anim;
	AudioSource enemyAudio;
	BoxCollider2D boxCollider;
	bool isSinking;
	Rigidbody2D rigidBody2D;
	CowRider cowRider;
	bool activeDamage = true;
	GameObject healthBar;
	Slider healthSlider;

	void Start ()
	{
		anim = GetComponent <Animator> ();
		enemyAudio = GetComponent <AudioSource> ();
		boxCollider = GetComponentInChildren <BoxCollider2D> ();
		healthBar = transform.parent.FindChild ("Canvas").gameObject;
		healthSlider = healthBar.GetComponentInChildren<Slider>();
		currentHealth = startingHealth;
		rigidBody2D = GetComponent<Rigidbody2D> ();
		cowRider = GetComponent<CowRider> ();
	}

	public void TakeDamage (int amount, Vector3 hitPoint)
	{
		// Returning before SetForce means a charging or winding-up rider gets no knockback either.
		if (cowRider.attack || cowRider.bulling) {
			return;
		}
		// hitPoint is used as a velocity, not a position; its x is flipped when the rider faces
		// left (negative x scale).
		SetForce ((Vector2)hitPoint);
		if (isDead || !activeDamage) {
			return;
		}
		activeDamage = false;
		// Hits during the next 0.2 s are ignored for damage but still push the rider.
		Invoke ("EnableDamage", 0.2f);
		currentHealth -= amount;
		// The integer math runs before the cast; for example, 100 health out of 150 gives 10000 /
		// 150 = 66, truncated.
		healthSlider.value = (float)(currentHealth * 100 / startingHealth);

		if (currentHealth <= 0) {
			Death ();
		} else {
			anim.SetTrigger ("hit");	
		}
	}

	void EnableDamage ()
	{
		activeDamage = true;
	}

	void Update ()
	{
		Vector3 pos = transform.position;
		// Keeps the bar 0.7 units above the rider.
		pos.y += 0.7f;
		healthBar.transform.position = pos;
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
		// Only box colliders on this object are switched, not those on children.
		var attackBox = GetComponents<BoxCollider2D> ();
		foreach (var col in attackBox) {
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
		Destroy (gameObject, 1f);
		// Disabling stops Update, so the bar stays where it was during the 1 s before destruction.
		enabled = false;
		// Only the first boss death under this manager drops coins.
		if (!GetComponentInParent<BossManager> ().insertCoin) {
			InsertCoin ();
		}

		if (SceneManager.GetActiveScene ().name.StartsWith ("Arena")) {
			var arenaManager = GameObject.FindGameObjectWithTag ("ArenaManager").GetComponent<ArenaManager> ();
			arenaManager.AddScore (20);
		}
	}

	void InsertCoin ()
	{
		for (int i = 0; i < 20; i++) {
			GameObject	c = Instantiate (coin, transform.position, coin.transform.rotation);
			Vector2 force = new Vector2 (UnityEngine.Random.Range (1f, -1f), UnityEngine.Random.Range (1f, 0.5f));
			c.GetComponent<Rigidbody2D> ().AddForce (force);
		}

		GetComponentInParent<BossManager> ().insertCoin = true;
	}
}
