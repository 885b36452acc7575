using UnityEngine;

/// <summary>
/// The player's state shared by the controls and the ladders. grounded comes from a line to the
/// "groundCheck" child on the "Ground" layer.
/// </summary>
public class PlayerBehavior : MonoBehaviour
{
    public bool grounded;
    public bool ladderColliding;
    public bool ladderTopColliding;
    public bool ladderClimbing;
    public bool canMoveFreely = true;
    Transform groundCheck;

    void Start()
    {
        groundCheck = transform.Find("groundCheck");
    }

    void Update()
    {
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, (1 << LayerMask.NameToLayer("Ground")));
    }
}
