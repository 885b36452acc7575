/*
 * Sets PlayerBehavior.ladderTopColliding while a player is in this trigger and clears it on exit.
 */
using UnityEngine;

public class LadderTop : MonoBehaviour
{
    protected virtual void OnTriggerStay2D(Collider2D collider)
    {
        PlayerBehavior playerBehavior = collider.GetComponent<PlayerBehavior>();
        if (playerBehavior == null)
        {
            return;
        }
        playerBehavior.ladderTopColliding = true;
    }

    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        PlayerBehavior playerBehavior = collider.GetComponent<PlayerBehavior>();
        if (playerBehavior == null)
        {
            return;
        }

        playerBehavior.ladderTopColliding = false;
        // Exit also switches the Player-tagged object's Rigidbody2D back to Dynamic; that object
        // is found by tag, not taken from the collider that left.
        GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }
}
