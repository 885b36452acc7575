/*
 * Tells a PlayerBehavior when it is on a ladder and keeps it centred while climbing. Enter and
 * Stay set ladderColliding, and Stay also snaps the player's x to the ladder's x whenever
 * ladderClimbing is set, leaving y free. Exit clears both ladder flags and sets canMoveFreely, so
 * leaving the ladder always ends a climb. Colliders without a PlayerBehavior are ignored.
 */
using UnityEngine;

public class Ladder : MonoBehaviour
{
    public GameObject ladderPlatform;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        PlayerBehavior playerBehavior = collider.GetComponent<PlayerBehavior>();
        if (playerBehavior == null)
        {
            return;
        }
        playerBehavior.ladderColliding = true;
    }

    protected virtual void OnTriggerStay2D(Collider2D collider)
    {
        PlayerBehavior playerBehavior = collider.GetComponent<PlayerBehavior>();
        if (playerBehavior == null)
        {
            return;
        }


        playerBehavior.ladderColliding = true;

        if (playerBehavior.ladderClimbing)
        {
            playerBehavior.transform.position = new Vector2(transform.position.x, playerBehavior.transform.position.y);
        }
    }

    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        PlayerBehavior playerBehavior = collider.GetComponent<PlayerBehavior>();
        if (playerBehavior == null)
        {
            return;
        }

        playerBehavior.ladderColliding = false;
        playerBehavior.ladderClimbing = false;
        playerBehavior.canMoveFreely = true;

    }
}
