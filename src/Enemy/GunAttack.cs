/*
 * Fires bullets for a GorgiHalmet parent. Whenever timer reaches timeBetweenAttacks while the
 * parent is alive and its attack flag is set, it plays halmetAttack and spawns the bullet prefab
 * after 0.7 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Carpet;

namespace Enemy
{
    public class GunAttack : MonoBehaviour
    {
        public GameObject bullet;
        public AudioClip shootClip;

        EnemyHealth enemyHealth;
        Animator anim;
        GorgiHalmet gorgiHalmet;

        public float timeBetweenAttacks = 1f;
        public int attackDamage = 10;
        bool playerInRange;
        float timer;
        PlayerHealth playerHealth;
        GameObject player;
        AudioSource audioSource;
        void Start()
        {
            anim = GetComponentInParent<Animator>();
            // Start needs a Player tagged object in the scene, since its PlayerHealth is read
            // straight from this lookup.
            player = GameObject.FindGameObjectWithTag("Player");
            gorgiHalmet = GetComponentInParent<GorgiHalmet>();
            enemyHealth = GetComponentInParent<EnemyHealth>();
            playerHealth = player.GetComponent<PlayerHealth>();
        }
        
        void Update()
        {
            timer += Time.deltaTime;
            if (timer >= timeBetweenAttacks && gorgiHalmet.attack && enemyHealth.currentHealth > 0)
            {
                anim.SetTrigger("halmetAttack");
                StartCoroutine(Attack());
                timer = 0f;
            }

        }
        IEnumerator Attack()
        {
            yield return new WaitForSeconds(0.7f);
            if (playerHealth.currentHealth > 0 && gorgiHalmet.attack)
            {
                // The spawn point and direction come from this object's first child, and GunBullet
                // then travels along that rotation's up axis.
                GameObject _bullet = Instantiate(bullet, transform.GetChild(0).transform.position, transform.GetChild(0).transform.rotation);
            }
        }
    }
}
