/*
 * Tracks the ostrich boss's health and keeps its bar 1 unit above it. Every hit sets a knockback
 * velocity, while damage lands at most once every 0.2 s and plays the hit animation unless the
 * blow is fatal. At zero health it notifies the parent BossManager, moves itself and all children
 * to the "DisableOnPlayer" layer, disables its own 2D colliders, plays the die animation, disables
 * itself, destroys the object after 1 s and drops coins once per manager.
 */
using UnityEngine;
using UnityEngine.UI;
using Carpet;

public class OstrichHealth : MonoBehaviour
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
    bool isSinking;
    Rigidbody2D rigidBody2D;
    bool activeDamage = true;
    Slider healthSlider;
    GameObject healthBar;

    void Start ()
    {
        anim = GetComponent<Animator>();
        enemyAudio = GetComponent<AudioSource>();

        currentHealth = startingHealth;

        // The parent must have a child named "Canvas" holding a Slider, or this lookup throws.
        healthBar = transform.parent.FindChild("Canvas").gameObject;
        rigidBody2D = GetComponent<Rigidbody2D>();
        healthSlider = healthBar.GetComponentInChildren<Slider>();
    }


    void Update()
    {
        Vector3 pos = transform.position;
        pos.y += 1;
        healthBar.transform.position = pos;
    }

    public void TakeDamage (int amount, Vector3 hitPoint)
    {
        // Knockback is applied before the damage gate, so hits inside the 0.2 s window still push
        // the ostrich.
        SetForce((Vector2)hitPoint);

        if (isDead || !activeDamage)
        {
            return;
        }
        activeDamage = false;
        // EnableDamage reopens the gate after 0.2 s; the Invoke string must match its name.
        Invoke("EnableDamage", 0.2f);

        currentHealth -= amount;
		// The slider gets raw health; for example, 100 starting health minus 25 shows 75.
		healthSlider.value = (float)currentHealth;

		if (currentHealth <= 0)
        {
            Death ();
        }
		else
		{
			anim.SetTrigger("hit");
		}
    }

	void EnableDamage()
	{
		activeDamage = true;
	}

    public void SetForce(Vector2 force)
    {
        if (isDead)
        {
            return;
        }
        // hitPoint acts as a velocity; its x is mirrored when the ostrich faces left (negative x
        // scale).
        if (transform.localScale.x < 0)
        {
            force.x = -force.x;
        }
        rigidBody2D.velocity = Vector2.zero;
        rigidBody2D.velocity = force;
    }

    void Death ()
    {
        BossManager cowVSRhino = GetComponentInParent<BossManager>();
        cowVSRhino.DeadBus();

        ChangeLayersRecursively(transform, "DisableOnPlayer");
        SetAllCollidersStatus(false);

        isDead = true;
        anim.SetTrigger ("die");
        Destroy(gameObject, 1f);
        // Disabling stops Update, so the bar stays where it was while the object waits to be
        // destroyed.
        enabled = false;
        // Only the first boss death under this manager drops coins.
        if (!GetComponentInParent<BossManager> ().insertCoin) {
			InsertCoin ();
		}
	}

	void InsertCoin ()
	{
		for (int i = 0; i < 20; i++) {
			GameObject	c = Instantiate (coin, transform.position, coin.transform.rotation);
			Vector2 force = new Vector2 (UnityEngine.Random.Range (1f, -1f), UnityEngine.Random.Range (1f, 0.5f));
			c.GetComponent<Rigidbody2D> ().AddForce (force);
		}
		// Marks the manager so that later deaths under it skip the coin burst.
		GetComponentInParent<BossManager> ().insertCoin = true;
    }

    // Controls the enemies colliders state
    public void SetAllCollidersStatus(bool active)
    {
        // Only colliders on this object are switched; those on children stay as they are.
        var colliders2d = GetComponents<Collider2D>();
        foreach (var col in colliders2d)
        {
            col.enabled = active;
        }
    }

    void ChangeLayersRecursively(Transform trans, string name)
    {
        // The layer is set on this transform and then on every descendant through recursion.
        trans.gameObject.layer = LayerMask.NameToLayer(name);
        foreach (Transform child in trans)
        {
            ChangeLayersRecursively(child, name);
        }
    }
}
