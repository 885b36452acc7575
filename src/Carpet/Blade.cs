/*
 * Carries a blade in a circle around a pivot transform while spinning it, and damages a
 * Player-tagged object on trigger contact.
 */
using UnityEngine;


namespace Carpet
{
    public class Blade : MonoBehaviour
    {
        public Transform point;
        public bool clockwise;

        public float speed = 10;
        public float attackDamage = 10f;

        Vector3 zAxis = new Vector3(0, 0, 1);
        float rotZ = 1;

        void Start()
        {
            if (clockwise)
            {
                // Negating the speed reverses the orbit, since positive angles turn
                // counterclockwise around +Z.
                speed = -speed;
            }
        }

        void FixedUpdate()
        {
            transform.RotateAround(point.position, zAxis, speed * Time.deltaTime);
            // Replaces the rotation RotateAround applied, so the spin advances 10 degrees per
            // physics step, apart from the orbit.
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotZ));
            rotZ += 10;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                other.gameObject.GetComponent<PlayerHealth>().TakeDamage(attackDamage);
            }
        }
    }
}
