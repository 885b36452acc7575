/*
 * Chases the player along x within startDistance and attacks within 0.85 units horizontally,
 * exposing that state in the public attack flag. Outside startDistance, movement is left to the
 * EnemyMoving component. Walking needs ground, found by a linecast from this object to its
 * groundCheck child.
 */
using UnityEngine;

namespace Enemy
{
    public class NinionPluseAI : MonoBehaviour
    {

        public int moveSpeed = 3;
        public float startDistance = 10;

        [HideInInspector]
        public bool attack;
        public bool grounded;

        Animator anim;
        Transform target;
        Transform groundCheck;
        GameObject player;

        EnemyHealth enemyHealth;
        EnemyMoving em;

        void Awake()
        {
            em = this.GetComponent<EnemyMoving>();
            anim = this.GetComponent<Animator>();
        }

        // Use this for initialization
        void Start()
        {
            groundCheck = transform.Find("groundCheck");
        }

        // Update is called once per frame
        void Update()
        {
            if (!player)
            {
                player = GameObject.FindGameObjectWithTag("Player");
                return;
            }

            target = player.transform;

            // The mask 1 << layer index limits the linecast to colliders on the Ground layer.
            grounded = Physics2D.Linecast(transform.position, groundCheck.position, (1 << LayerMask.NameToLayer("Ground")));

            Vector3 direction = target.position - transform.position;
            direction.y = 0;

            if (!em.enabled)
            {
                em.enabled = true;
            }

            if (Vector2.Distance(target.position, transform.position) > startDistance)
                return;

            em.enabled = false;

            this.transform.localScale = new Vector3(direction.x > 0 ? -1 : 1, 1, 1);

            // For example, with the player at x 5.5 and the enemy at x 5, the gap of 0.5 is under
            // 0.85, so it stops and attacks. At a gap of 2 it walks if grounded.
            if (Mathf.Abs(target.position.x - transform.position.x) < 0.85f)
            {
                attack = true;
                anim.SetBool("attack", true);
                anim.SetBool("walking", false);
            }
            else
            {
                // When airborne and out of attack range, the attack flag and animator booleans
                // keep their previous values.
                if (grounded)
                {
                    attack = false;
                    anim.SetBool("attack", false);
                    anim.SetBool("walking", true);
                    transform.position += direction.normalized * moveSpeed * Time.deltaTime;
                }
            }
        }
    }
}
