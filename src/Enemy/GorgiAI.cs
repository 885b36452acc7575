/*
 * Drives a melee enemy. It waits until an object tagged Player exists, then each frame measures
 * the player's distance from its "center" child. Beyond startDistance it leaves EnemyMoving's
 * patrol running. Within that range, unless its EnemyHealth is at 0, it stops the patrol, faces
 * the player, and either walks toward it on x while grounded or stands with attack set once inside
 * attackDistance.
 */
using UnityEngine;

namespace Enemy
{
    /// <summary>
    /// Same approach as GorgiHalmet with a melee reach of attackDistance; GorgiNeyze and
    /// GorgiShamshir read attack to strike.
    /// </summary>
    public class GorgiAI : MonoBehaviour
    {
        public bool attack;
        Animator anim;
        bool grounded;
        public float moveSpeed = 0.5f;
        Transform target;
        Transform groundCheck;
        public float startDistance = 10f;
        public float attackDistance = 1.2f;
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
            // The frame that finds the player only caches its transform and returns. If the player
            // is destroyed, the lookup runs again.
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

            // Both ranges are measured from "center", not the root: 1.0 from center with
            // attackDistance 1.2 sets attack.
            float distance = Vector2.Distance(target.position, centerTransform.position);
            if (distance > startDistance)
            {
                if (!em.enabled)
                {
                    em.enabled = true;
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

                // Within reach it stands and lets the weapon script swing.
                if (distance < attackDistance)
                {
                    attack = true;
                    anim.SetBool("walking", false);
                    return;
                }
                if (grounded)
                {
                    anim.SetBool("walking", true);
                    // attack is cleared only here, so it keeps its last value while outside
                    // startDistance or not grounded.
                    attack = false;
                    transform.position += dir.normalized * moveSpeed * Time.deltaTime;
                }
            }
        }
    }
}
