/*
 * Chases the player horizontally once they are within startDistance, and leaves movement to the
 * EnemyMoving component when they are farther. Each frame it finds the player by tag if needed,
 * tests for ground with a linecast to the groundCheck child, faces the player and walks only while
 * grounded.
 */
using UnityEngine;

namespace Enemy
{
    public class Ninion1AI : MonoBehaviour
    {
        public int moveSpeed = 3;
        public float startDistance = 10;

        public bool grounded;

        Animator anim;
        Transform target;
        Transform groundCheck;
        GameObject player;

        EnemyHealth enemyHealth;
        EnemyMoving em;


        void Awake()
        {
            anim = this.GetComponent<Animator>();
            em = this.GetComponent<EnemyMoving>();
        }

        // Use this for initialization
        void Start()
        {
            groundCheck = transform.Find("groundCheck");
        }

        // Update is called once per frame
        void Update()
        {
            // Until a Player-tagged object exists, each frame only searches for it.
            if (!player)
            {
                player = GameObject.FindGameObjectWithTag("Player");
                return;
            }
            target = player.transform;

            grounded = Physics2D.Linecast(transform.position, groundCheck.position, (1 << LayerMask.NameToLayer("Ground")));


            Vector3 direction = target.position - transform.position;
            // Zeroing y keeps the chase horizontal, and after normalizing, each step moves
            // moveSpeed units per second along x.
            direction.y = 0;

            if (!em.enabled)
            {
                em.enabled = true;
            }

            if (Vector2.Distance(target.position, transform.position) > startDistance)
                return;

            em.enabled = false;

            this.transform.localScale = new Vector3(direction.x > 0 ? -1 : 1, 1, 1);

            if (grounded)
            {
                anim.SetBool("walking", true);
                transform.position += direction.normalized * moveSpeed * Time.deltaTime;
            }
        }
    }
}
