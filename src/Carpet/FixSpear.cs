/*
 * Deals 34 damage to a Player-tagged object when it enters this trigger, but only while that
 * object's health is above zero, so a player at zero health is not hit again.
 */
using UnityEngine;

namespace Carpet
{
    public class FixSpear : MonoBehaviour
    {
        private PlayerHealth playerHealth;
        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.gameObject.tag == "Player")
            {
                Hurt(collider.gameObject);
            }
        }

        private void Hurt(GameObject player)
        {
            playerHealth = player.GetComponent<PlayerHealth>();
            if (playerHealth.currentHealth > 0f)
            {
                playerHealth.TakeDamage(34);
            }
        }
    }

}
