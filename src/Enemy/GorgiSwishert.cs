/*
 * Chase logic for a spear-throwing enemy whose public attack flag tells GorgiThrowSpear when to
 * throw. With the Player found lazily, each frame compares the player's distance to the "center"
 * child with startDistance. Farther away, EnemyMoving is re-enabled and nothing else runs. Nearer,
 * a living enemy turns EnemyMoving off and faces the player, then stops with attack set under 3.5
 * units or otherwise walks toward the player along x while grounded.
 */
using UnityEngine;

namespace Enemy
{
    public class GorgiSwishert : MonoBehaviour {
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
        void Update()
        {
            if (!player)
            {
                player = GameObject.FindGameObjectWithTag("Player");
                if (player)
                    target = player.transform;
                return;
            }
            // The linecast from the body to the groundCheck child hits only the Ground layer, so
            // walking happens only with ground along that segment.
            grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
            Vector3 dir = target.position - transform.position;
            dir.y = 0;
            float distance = Vector2.Distance(target.position, centerTransform.position);
            if (distance > startDistance)
            {
                if (!em.enabled)
                {
                    em.enabled = true;
                }
                return;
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

                // With startDistance at its default of 10, the enemy walks between 3.5 and 10
                // units and holds position to throw inside 3.5.
                if (distance < 3.5f)
                {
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
