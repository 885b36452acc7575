using UnityEngine;
using System.Collections;

namespace Carpet
{
    /// <summary>
    /// The player's health. A hit blinks the sprites for a moment, during which damage is ignored.
    /// At 0 the death goes to GameManager and the player object is removed.
    /// </summary>
    public class PlayerHealth : MonoBehaviour
    {
        public float startingHealth = 100f;
        public float currentHealth;
        // While false, TakeDamage does nothing. DeadCube sets it true to force a kill.
        public bool activeDamage = true;
        GameManager gameManager;

        void Awake()
        {
            currentHealth = startingHealth;
        }

        void Start()
        {
            gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        }

        public void TakeDamage(float amount)
        {
            // A dead player takes no more damage, so one death is counted once.
            if (!activeDamage || currentHealth <= 0f)
                return;
            currentHealth -= amount;
            if (currentHealth <= 0f)
            {
                currentHealth = 0f;
                gameManager.PlayerDead();
                Destroy(gameObject);
            }
            else
            {
                StartCoroutine(ShowDamageIndicator(3));
            }
        }

        /// <summary>
        /// Health never goes above startingHealth.
        /// </summary>
        public void AddHealth(float amount)
        {
            currentHealth = Mathf.Min(currentHealth + amount, startingHealth);
        }

        /// <summary>
        /// Blinks the player's sprites count times, 0.2 s each, with damage off until the end.
        /// </summary>
        public IEnumerator ShowDamageIndicator(int count)
        {
            activeDamage = false;
            SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < count; i++)
            {
                foreach (var sprite in sprites)
                    sprite.enabled = false;
                yield return new WaitForSeconds(0.1f);
                foreach (var sprite in sprites)
                    sprite.enabled = true;
                yield return new WaitForSeconds(0.1f);
            }
            activeDamage = true;
        }
    }
}
