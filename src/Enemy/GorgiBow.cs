/*
 * Moves a bow-armed enemy toward the player along x and switches it between its EnemyMoving
 * component and its own chase and attack logic. The Player tagged object is looked up lazily, then
 * each frame the distance from the player to this enemy's "center" child picks the mode. Beyond
 * startDistance, EnemyMoving takes over. Closer in, EnemyMoving is turned off and the enemy faces
 * the player, then either stops to shoot under 3 units or walks toward the player while grounded.
 * A dead enemy inside the range does nothing.
 */
using UnityEngine;

namespace Enemy
{
    public class GorgiBow : MonoBehaviour {
        public bool attack;
        Animator anim;
        bool grounded;
        public float moveSpeed = 0.5f;
        Transform target;
        Transform groundCheck;
        public float startDistance = 10f;
        GameObject player;
        EnemyHealth enemyHealth;

        private Vector3 localScale;
        private EnemyMoving em;
        Transform centerTransform;
        private void Awake()
        {
            anim = GetComponent<Animator>();
            em = GetComponent<EnemyMoving>();
            enemyHealth = GetComponent<EnemyHealth>();
        }
        private void Start()
        {
            localScale = transform.localScale;
            groundCheck = transform.Find("groundCheck");
            centerTransform = transform.Find("center");
        }
        void Update() {
            // Until a Player exists, each frame only retries the lookup, so target is set before
            // any use below.
            if (!player)
            {
                player = GameObject.FindGameObjectWithTag("Player");
                if (player)
                    target = player.transform;
                return;
            }
            grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

            Vector3 dir = target.position - transform.position;
            dir.y = 0;

            float distance = Vector2.Distance(target.position,centerTransform.position);
            if (distance > startDistance)
            {
                if (!em.enabled)
                {
                    em.enabled = true;
                    anim.SetBool("walking", true);
                    attack = false;
                }
            }
            else
            {
                if (enemyHealth.currentHealth <= 0)
                {
                    return;
                }
                em.enabled = false;
                if (Mathf.Abs(dir.x) > 0.1f)
                {
                    transform.localScale = new Vector3(dir.x > 0 ? -localScale.x : localScale.x, localScale.y, localScale.z);
                }

                if (distance < 3f)
                {
                    // The bowAttack trigger fires only when attack goes from false to true, not on
                    // every frame spent in range.
                    if (!attack)
                    {
                        anim.SetTrigger("bowAttack");
                    }
                    attack = true;
                    anim.SetBool("walking", false);
                    return;
                }
                if (grounded)
                {
                    anim.SetBool("walking", true);
                    attack = false;
                    transform.position += dir.normalized * moveSpeed * Time.deltaTime;
                }
            }
        }

    }
}
