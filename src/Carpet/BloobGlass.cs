/*
 * One-shot health pickup: on player contact, adds health, plays its sound, hides its visuals and
 * destroys itself.
 */
using UnityEngine;

namespace Carpet
{
    public class BloobGlass : MonoBehaviour
    {
        public float bloobCount = 30;

        bool active = true;

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player" && active)
            {
                other.gameObject.GetComponent<PlayerHealth>().AddHealth(bloobCount);
                GetComponent<AudioSource>().Play();

                // Visuals go now, but the object lives 1.5 seconds longer so its AudioSource can
                // finish, with active blocking repeat triggers meanwhile.
                Destroy(GetComponent<SpriteRenderer>());
                for (int i = 0; i < transform.childCount; i++)
                {
                    Destroy(transform.GetChild(i).gameObject);
                }

                Destroy(this.gameObject, 1.5f);
                active = false;
            }
        }
    }
}
