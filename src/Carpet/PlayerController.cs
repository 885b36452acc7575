using UnityEngine;

namespace Carpet
{
    /// <summary>
    /// On-screen button control: ArrowButton sets horizontal to -1, 0 or 1 and JumpButton calls
    /// Jump. Needs a child 0 with the Animator and the Puppet2D rig.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        public float horizontal;
        public float speed = 5f;
        public float maxJumpHeight = 10f;
        Rigidbody2D rigidBody2D;
        Animator anim;
        PlayerBehavior playerBehavior;
        Puppet2D_GlobalControl puppet;

        void Start()
        {
            rigidBody2D = GetComponent<Rigidbody2D>();
            anim = transform.GetChild(0).GetComponent<Animator>();
            playerBehavior = GetComponent<PlayerBehavior>();
            puppet = transform.GetChild(0).GetComponent<Puppet2D_GlobalControl>();
        }

        void FixedUpdate()
        {
            rigidBody2D.velocity = new Vector2(horizontal * speed, rigidBody2D.velocity.y);
            anim.SetFloat("speed", Mathf.Abs(horizontal));
            anim.SetBool("falling", !playerBehavior.grounded && rigidBody2D.velocity.y < 0);
            if (horizontal > 0)
                puppet.flip = false;
            else if (horizontal < 0)
                puppet.flip = true;
        }

        void OnDisable()
        {
            // Taking the controls away stops the walk the buttons started.
            if (rigidBody2D)
                rigidBody2D.velocity = new Vector2(0, rigidBody2D.velocity.y);
        }

        public void Jump()
        {
            if (playerBehavior.grounded)
            {
                anim.SetTrigger("jump");
                rigidBody2D.AddForce(Vector2.up * maxJumpHeight, ForceMode2D.Impulse);
            }
        }
    }
}
