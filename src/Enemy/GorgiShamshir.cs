/*
 * Sword attack timer for an enemy under a parent GorgiAI. Whenever timer reaches
 * timeBetweenAttacks while GorgiAI's attack is set and the parent is alive, it plays swordAttack
 * and damages the player 0.35 s later.
 */
using UnityEngine;
using System.Collections;
using Carpet;

namespace Enemy
{
    public class GorgiShamshir : MonoBehaviour
    {
        EnemyHealth enemyHealth;
        Animator anim;
        GorgiAI gorgiAI;
        public float timeBetweenAttacks = 1f;
        public int attackDamage = 10;
        bool playerInRange;
        float timer;
        PlayerHealth playerHealth;
        void Start()
        {
            anim = GetComponentInParent<Animator>();
            gorgiAI = GetComponentInParent<GorgiAI>();
            enemyHealth = GetComponentInParent<EnemyHealth>();
            playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag != "Player") return;
            if (!gorgiAI.attack) return;
            // After more than 3 s without a swing, timer has kept growing. Entering the trigger
            // resets it to about 0.3 s, so with timeBetweenAttacks of 1 the first swing comes
            // roughly 0.7 s later instead of on the next frame.
            if (timer > 3)
            {
                timer = Time.deltaTime + 0.3f;
            }
            playerInRange = true;
        }
        void OnTriggerExit2D(Collider2D other)
        {
            if (other.tag == "Player")
            {
                playerInRange = false;
            }
        }
        
        void Update()
        {
            timer += Time.deltaTime;
            if (timer >= timeBetweenAttacks && enemyHealth.currentHealth > 0 && gorgiAI.attack)
            {
                anim.SetTrigger("swordAttack");
                StartCoroutine(Attack());
                timer = 0f;
            }

        }
        IEnumerator Attack()
        {
            yield return new WaitForSeconds(0.35f);
            if (playerHealth.currentHealth > 0 && gorgiAI.attack)
            {
                playerHealth.TakeDamage(attackDamage);
            }
        }
        
    }

}
