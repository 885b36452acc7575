/*
 * Chases the player along x within startDistance and switches to an attack animation once within
 * 1.48 units horizontally. Beyond startDistance it leaves movement to the EnemyMoving component.
 * Ground is tested each frame by a linecast to the groundCheck child on the Ground layer.
 */
using UnityEngine;

namespace Enemy
{
    public class Ninion2AI : MonoBehaviour
    {
        public int moveSpeed = 3;
        public float startDistance = 10;

        public bool grounded;

        Animator anim;
        Transform target;
        Transform groundCheck;
        GameObject player;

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

            grounded = Physics2D.Linecast(transform.position, groundCheck.position, (1 << LayerMask.NameToLayer("Ground")));

            Vector3 direction = target.position - transform.position;
            direction.y = 0;

            // EnemyMoving is switched on every frame and switched off again below when the player
            // is in range, so it runs only while the player is out of range.
            if (!em.enabled)
            {
                em.enabled = true;
            }

            if (Vector2.Distance(target.position, transform.position) > startDistance)
                return;

            em.enabled = false;

            // Faces the player, with scale x of -1 when the player is to the right and 1
            // otherwise.
            this.transform.localScale = new Vector3(direction.x > 0 ? -1 : 1, 1, 1);

            if (Mathf.Abs(target.position.x - transform.position.x) < 1.48f)
            {
                anim.SetBool("attack", true);
                anim.SetBool("walking", false);
            }
            else
            {
                if (grounded)
                {
                    anim.SetBool("attack", false);
                    anim.SetBool("walking", true);
                    transform.position += direction.normalized * moveSpeed * Time.deltaTime;
                }
            }
        }
    }

}
