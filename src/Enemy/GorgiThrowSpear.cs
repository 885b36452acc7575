/*
 * Throws spears for a GorgiSwishert parent. Each time timer reaches timeBetweenAttacks while the
 * parent is alive and has attack set, it plays swishertAttack and, 0.2 s later, spawns the spear
 * prefab at this object's position and rotation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Carpet;

namespace Enemy
{
    public class GorgiThrowSpear : MonoBehaviour
    {
        public GameObject spear;
        EnemyHealth enemyHealth;
        Animator anim;
        GorgiSwishert gorgiSwishert;

        public float timeBetweenAttacks = 1f;
        public int attackDamage = 10;
        bool playerInRange;
        float timer;
        PlayerHealth playerHealth;
        void Start()
        {
            anim = GetComponentInParent<Animator>();
            gorgiSwishert = GetComponentInParent<GorgiSwishert>();
            enemyHealth = GetComponentInParent<EnemyHealth>();
        }
        
        void Update()
        {
            timer += Time.deltaTime;
            if (timer >= timeBetweenAttacks && enemyHealth.currentHealth > 0 && gorgiSwishert.attack)
            {
                anim.SetTrigger("swishertAttack");
                StartCoroutine(Attack());
                timer = 0f;
            }

        }
        IEnumerator Attack()
        {
            yield return new WaitForSeconds(0.2f);
            // Only the attack flag is checked again after the delay, so leaving the 3.5 unit range
            // within those 0.2 s cancels the throw.
            if (gorgiSwishert.attack)
            {
                GameObject _spear = Instantiate(spear, this.transform.transform.position, this.transform.transform.rotation);
            }
        }
    }
}
