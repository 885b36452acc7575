/*
 * Melee attack timer for an enemy driven by a parent GorgiAI. Once timeBetweenAttacks has passed,
 * GorgiAI reports attack and the parent is alive, it plays gorgiAttack and deals attackDamage to
 * the player half a second later.
 */
using UnityEngine;
using System.Collections;
using Carpet;

namespace Enemy
{
    public class GorgiNeyze : MonoBehaviour
    {
        Animator anim;
        EnemyHealth enemyHealth;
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

        void Update()
        {
            timer += Time.deltaTime;
            if (timer >= timeBetweenAttacks && gorgiAI.attack && enemyHealth.currentHealth > 0)
            {
                anim.SetTrigger("gorgiAttack");
                StartCoroutine(Attack());
                timer = 0f;
            }

        }
        IEnumerator Attack()
        {
            yield return new WaitForSeconds(0.5f);
            // The conditions are checked again after the wait, so a hit lands only if the enemy,
            // the player and the attack state all last through the 0.5 s delay.
            if (enemyHealth.currentHealth > 0 && playerHealth.currentHealth > 0 && gorgiAI.attack)
            {
                playerHealth.TakeDamage(attackDamage);
            }
        }
    }
}
