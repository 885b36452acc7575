/*
 * Touch controls for the player character. A finger that begins on the left half of the screen
 * becomes the move touch. Its horizontal drag from the start point runs and flips the character,
 * and its vertical drag climbs while PlayerBehavior reports ladder contact. Jump adds an upward
 * impulse only when grounded. Animator and Puppet2D_GlobalControl are read from the first child.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerBehavior))]
public class PlayerMovment : MonoBehaviour
{

    Rigidbody2D playeRigibody;
    Vector2 movment;
    Animator anim;
    public bool running;
    PlayerBehavior playerBehaviour;

    Vector2 firstPressPos;
    Vector2 secondPressPos;
    Vector2 currentSwipe;

    public float startPosX;
    public float startPosY;
    /// <summary>
    /// A copy of the touch taken when it began; afterwards only its fingerId is compared.
    /// </summary>
    Touch moveTouch;
    public float speed = 5f;
    public float maxJumpHeight = 10f;

    int direction = 1;
    Puppet2D_GlobalControl puppet;

    void Start()
    {
        playeRigibody = GetComponent<Rigidbody2D>();
        anim = transform.GetChild(0).GetComponent<Animator>();
        playerBehaviour = GetComponent<PlayerBehavior>();
        puppet = transform.GetChild(0).GetComponent<Puppet2D_GlobalControl>();
    }

    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    // Integer half of the width, e.g. x below 540 on a 1080-wide screen.
                    if (touch.position.x < Screen.width / 2)
                    {
                        startPosX = touch.position.x;
                        startPosY = touch.position.y;
                        moveTouch = touch;
                    }
                    break;
                case TouchPhase.Ended:
                    if (moveTouch.fingerId == touch.fingerId)
                    {
                        anim.SetBool("run", false);
                    }
                    break;
            }
            if (moveTouch.fingerId == touch.fingerId && touch.position.x < Screen.width / 2)
            {
                // Dead zone of 50 pixels: from a start x of 200, x 260 runs right, x 140 runs
                // left, and anything between stops the run animation.
                if (touch.position.x - startPosX > 50)
                {
                    direction = 1;
                    Move(direction);
                }
                else if (touch.position.x - startPosX < -50)
                {
                    direction = -1;
                    Move(direction);
                }
                else
                {
                    anim.SetBool("run", false);
                }
            }
            else if (moveTouch.fingerId == touch.fingerId)
            {
                anim.SetBool("run", false);
            }

            // Climbing switches the body to kinematic so gravity does not pull it while it is
            // translated directly. Within 50 pixels of the start y nothing changes, so a climber
            // holds position.
            if (moveTouch.fingerId == touch.fingerId && touch.position.y < Screen.width / 2 && playerBehaviour.canMoveFreely)
            {
                if (touch.position.y - startPosY > 50)
                {
                    if (playerBehaviour.ladderTopColliding || playerBehaviour.ladderColliding)
                    {
                        playeRigibody.bodyType = RigidbodyType2D.Kinematic;
                        anim.SetBool("ladder", true);
                        transform.Translate(Vector2.up * speed * Time.deltaTime);
                        playerBehaviour.ladderClimbing = true;
                    }
                }
                else if (touch.position.y - startPosY < -50)
                {
                    if (playerBehaviour.ladderTopColliding || playerBehaviour.ladderColliding)
                    {
                        playeRigibody.bodyType = RigidbodyType2D.Kinematic;
                        anim.SetBool("ladder", true);
                        transform.Translate(Vector2.down * speed * Time.deltaTime);
                        playerBehaviour.ladderClimbing = true;
                    }
                }
            }
            else if (moveTouch.fingerId == touch.fingerId)
            {
                // Whenever the move finger fails the check above, normal physics returns and
                // climbing ends.
                playeRigibody.bodyType = RigidbodyType2D.Dynamic;
                anim.SetBool("ladder", false);
                playerBehaviour.ladderClimbing = false;
            }
        }
    }

    /// <summary>
    /// Moves speed units per second along local right times direction, and flips the puppet when
    /// facing left; speed 5 at 60 fps is about 0.083 units per frame.
    /// </summary>
    void Move(float direction)
    {
        anim.SetBool("run", true);
        if (direction == 1)
        {
            puppet.flip = false;
        }
        else
        {
            puppet.flip = true;
        }
        transform.Translate(Vector2.right * speed * Time.deltaTime * direction);
    }

    public void Strike()
    {

    }

    public void Jump()
    {
        if (playerBehaviour.grounded)
        {
            anim.SetTrigger("jump");
            // As an impulse, maxJumpHeight is an instant momentum change, so the real height
            // depends on the body's mass and gravity.
            playeRigibody.AddForce(Vector2.up * maxJumpHeight, ForceMode2D.Impulse);
        }
    }
}
