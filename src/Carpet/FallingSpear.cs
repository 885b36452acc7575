/*
 * Drops a spear when the player passes beneath it and removes the spear after its first contact.
 * Update first looks up the player. It then switches the body to dynamic physics once the player
 * is within 3 units and less than 0.8 units away horizontally. The first trigger contact hurts the
 * player if the contact was the player or an object named "hashem". It then fades the sprite over
 * one second, destroys the spear after that second and moves it to another layer.
 */
using UnityEngine;

namespace Carpet
{
    public class FallingSpear : MonoBehaviour
    {
        public float attackDamage = 20;
        private Rigidbody2D rigidbody2D;
        private Transform player;
        private PlayerHealth playerHealth;
        private SpriteRenderer sp;
        private bool flag = false;
        private Animator anim;

        void Awake()
        {
            sp = GetComponentInChildren<SpriteRenderer>();
            rigidbody2D = GetComponent<Rigidbody2D>();
            anim = GetComponent<Animator>();
        }
        void Update()
        {
            if (player == null)
            {
                if (GameObject.FindGameObjectWithTag("Player"))
                    player = GameObject.FindGameObjectWithTag("Player").transform;
                return;
            }
            // Checking the body type keeps the drop from being started again once the spear is
            // already falling.
            if (rigidbody2D != null && Vector2.Distance(transform.position, player.position) < 3 && rigidbody2D.bodyType != RigidbodyType2D.Dynamic)
            {
                if (Mathf.Abs(transform.position.x - player.position.x) < 0.8f)
                {
                    anim.SetBool("fall", true);
                    rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
                }
            }
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            // flag makes only the first contact count, and contacts with the object named "Asa"
            // are ignored entirely.
            if (flag || collider.gameObject.name == "Asa")
                return;


            if (collider.gameObject.tag == "Player" || collider.gameObject.name == "hashem")
            {
                Hurt();

            }
            // Any other contact, such as the ground, also starts the fade without damage.
            iTween.ValueTo(gameObject,
                iTween.Hash(
                    "from", 1,
                    "to", 0,
                    "time", 1,
                    "onupdatetarget", gameObject,
                    "onupdate", "tweenOnUpdateCallBack",
                    "easetype", iTween.EaseType.easeOutQuad
                ));

            Destroy(gameObject, 1);
            flag = true;
            gameObject.layer = LayerMask.NameToLayer("DisableOnPlayer");
        }

        void tweenOnUpdateCallBack(float val)
        {
            var tempColor = sp.color;
            tempColor.a = val;
            sp.color = tempColor;

        }

        void Hurt()
        {
            // Damage goes to the player found in Update, not to the collider that was hit.
            playerHealth = player.GetComponent<PlayerHealth>();
            if (playerHealth.currentHealth > 0)
                playerHealth.TakeDamage(attackDamage);
        }
    }
}
