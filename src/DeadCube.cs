/*
 * Deals damage equal to the player's starting health on contact. The damage is applied on first
 * contact and again on every physics step the contact lasts.
 */
using UnityEngine;

public class DeadCube : MonoBehaviour
{
    public virtual void OnCollisionEnter2D(Collision2D collision2D)
    {
        if (collision2D.gameObject.tag != "Player")
            return;
        GameObject player = collision2D.gameObject;
        var hp = player.GetComponent<Carpet.PlayerHealth>();
        hp.activeDamage = true;
        hp.TakeDamage(hp.startingHealth);        
    }

    public virtual void OnCollisionStay2D(Collision2D collision2D)
    {
        if (collision2D.gameObject.tag != "Player")
            return;
        GameObject player = collision2D.gameObject;
        var hp = player.GetComponent<Carpet.PlayerHealth>();
        hp.activeDamage = true;
        hp.TakeDamage(hp.startingHealth);
    }
}
