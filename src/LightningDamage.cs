/*
 * Applies attackDamage, 10 by default, to the PlayerHealth of any Player-tagged collider entering
 * this trigger.
 */
using UnityEngine;
using Carpet;

public class LightningDamage : MonoBehaviour
{
    public float attackDamage = 10f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            other.GetComponent<PlayerHealth>().TakeDamage(attackDamage);
        }
    }
}
