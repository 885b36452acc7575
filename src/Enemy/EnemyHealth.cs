using UnityEngine;

namespace Enemy
{
    /// <summary>
    /// Health of a soldier or minion; the AIs and their attacks stop acting at 0.
    /// </summary>
    public class EnemyHealth : MonoBehaviour
    {
        public int startingHealth = 100;
        public int currentHealth;

        void Awake()
        {
            // Set in Awake, before the AIs first read it in their Update.
            currentHealth = startingHealth;
        }
    }
}
