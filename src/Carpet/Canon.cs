/*
 * Fires a bullet prefab from a muzzle point on a fixed timer, with a sound and a shoot animation
 * each time. A bullet with a CanonBullet component gets destroyTime as its rangeTime, while any
 * other bullet is destroyed after destroyTime seconds.
 */
using UnityEngine;

namespace Carpet {
    public class Canon : MonoBehaviour
    {
        public GameObject bullet;
        public Transform bulletPos;
        public float destroyTime = 2;
        public float startDelay = 0.2f;
        public float reloadTime = 3f;

        Animator anim;
        AudioSource audio;

        void Awake()
        {
            anim = GetComponent<Animator>();
            audio = GetComponent<AudioSource>();
        }

        void Start()
        {
            // The timing is fixed here: the first shot comes after startDelay, then one shot every
            // reloadTime seconds.
            InvokeRepeating("Shoot", startDelay, reloadTime);
        }

        void Shoot()
        {
            // Skips the shot while this object or a parent is inactive.
            if (!this.gameObject.activeInHierarchy)
                return;
            audio.Play();
            anim.SetTrigger("shoot");
            GameObject newBullet = Instantiate(bullet, bulletPos.position, bulletPos.rotation);
            CanonBullet cb = newBullet.GetComponent<CanonBullet>();
            if (cb)
            {
                cb.rangeTime = destroyTime;
            }
            else
            {
                Destroy(newBullet, destroyTime);
            }
        }

    }
}
