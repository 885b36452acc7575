/*
 * Runs a fire trap on a timer and damages a player standing in it. Update starts a burst once
 * reloadTime has passed since currentTime. DisableFire, invoked after duration, ends the burst and
 * restarts the wait. While a burst is on, the trigger callbacks store the player's health and mark
 * them in range, and Update hits them every timeBetweenAttacks seconds.
 */
using UnityEngine;

namespace Carpet
{
    public class FireManagment : MonoBehaviour
    {
        /// <summary>
        /// Offsets the first burst. With startTime 0, reloadTime 3 and duration 1, fire starts at 3
        /// s, stops at 4 s and restarts at 7 s.
        /// </summary>
        public float startTime;
        public float attackDamage = 20;
        public float timeBetweenAttacks = 0.2f;
        public float reloadTime = 3f;
        public float duration = 1f;

        private ParticleSystem particleSystem;
        private bool fire;
        private float currentTime;
        private bool playerInFire;
        private PlayerHealth playerHealth;
        private bool playerInRange;
        private float timer;
        private AudioSource audio;

        // Use this for initialization
        void Start()
        {
            audio = GetComponent<AudioSource>();
            particleSystem = GetComponentInChildren<ParticleSystem>();
            particleSystem.Stop();
            currentTime = startTime;
        }

        // Update is called once per frame
        void Update () 
        {
            if (!fire && Time.time > reloadTime + currentTime)
            {
                fire = true;
                particleSystem.Simulate(1);
                particleSystem.Play();
                audio.Play();
                Invoke("DisableFire", duration);
            }

            // The timer runs even while nobody is in range, so a player stepping in can be hit on
            // the first frame.
            timer += Time.deltaTime;
            if (timer >= timeBetweenAttacks && playerInRange)
                Attack();
        }

        void DisableFire()
        {
            audio.Stop();
            // Clearing the flag ends damage when the fire stops, even if the player stays inside.
            // OnTriggerStay2D only sets it again during a burst.
            playerInRange = false;
            currentTime = Time.time;
            fire = false;
            particleSystem.Simulate(0);
            particleSystem.Stop();
            
        }

        void Attack()
        {
            timer = 0f;
            // Damage stops once health is zero or below.
            if (playerHealth.currentHealth > 0)
            {
                playerHealth.TakeDamage(attackDamage);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player" && fire)
            {              
                playerHealth = other.GetComponent<PlayerHealth>();
                playerInRange = true;
            }
        }

        void OnTriggerStay2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player" && fire)
            {
                playerHealth = other.GetComponent<PlayerHealth>();
                playerInRange = true;
            }
        }

        void OnTriggerExit2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                playerInRange = false;
            }
        }
    }
}
