/*
 * Chase logic for a ranged enemy whose public attack flag is read by GunAttack to time its shots.
 * It finds the Player lazily, measures the player's distance to its "center" child each frame, and
 * leaves movement to EnemyMoving beyond startDistance. Inside that range, while alive, it disables
 * EnemyMoving and faces the player, then either stops with attack set under 2.2 units or walks
 * toward the player along x when grounded.
 */
using UnityEngine;

namespace Enemy
{
    public class GorgiHalmet : MonoBehaviour
    {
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
            grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

            Vector3 dir = target.position - transform.position;
            dir.y = 0;

            float distance = Vector2.Distance(target.position, centerTransform.position);
            if (distance > startDistance)
            {
                // Switching back here does not reset attack or the walking animation, so both keep
                // their last values while EnemyMoving runs.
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
                    // Facing is set by mirroring the starting x scale: a positive dir.x (player to
                    // the right) uses the negated value, and gaps under 0.1 leave facing
                    // unchanged.
                    transform.localScale = new Vector3(dir.x > 0 ? -localScale.x : localScale.x, localScale.y, localScale.z);
                }

                if (distance < 2.2f)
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
