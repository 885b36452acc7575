/*
 * Moves a bullet in a straight line along its starting rotation. It damages the player on contact,
 * and it fades out on hitting the player or the ground, or when its range time runs out. Start
 * caches components and schedules the fade, and FixedUpdate advances a cached position. The fade
 * is an iTween value tween from 1 to 0; its callback sets the sprite alpha, turns the collider off
 * halfway and destroys the object at 0.
 */
using UnityEngine;

namespace Carpet
{
    public class CanonBullet : MonoBehaviour
    {
        public float speed;
        private SpriteRenderer spriteRenderer;
        private Transform myTrans;
        private Vector3 myPos;
        private Vector3 myRot;
        private float angle;
        private TrailRenderer trail;
        private CircleCollider2D circleCollider2D;

        /// <summary>
        /// Lifetime in seconds. The fade starts 0.3 s early so that the bullet is gone at about
        /// this time.
        /// </summary>
        [HideInInspector] public float rangeTime = 1;
        public float attackDamage = 10;

        void Start()
        {
            trail = GetComponent<TrailRenderer>();

            myTrans = transform;

            myPos = myTrans.position;
            myRot = myTrans.rotation.eulerAngles;

            trail.sortingLayerName = "Background";
            trail.sortingOrder = 1;

            spriteRenderer = GetComponent<SpriteRenderer>();
            
            // With rangeTime 1 the fade starts at 0.7 s and, since it lasts 0.3 s, ends at 1.0 s.
            Invoke("Destroy", rangeTime-0.3f);

            circleCollider2D = GetComponent<CircleCollider2D>();
        }
	
        void FixedUpdate()
        {
            // For a bullet rotated only about z, the magnitude of the Euler vector is the z angle.
            // For example, 90 degrees gives a straight-up direction (cos 0, sin 1).
            angle = myTrans.eulerAngles.magnitude * Mathf.Deg2Rad;
            myPos.x += Mathf.Cos(angle) * speed * Time.deltaTime;
            myPos.y += Mathf.Sin(angle) * speed * Time.deltaTime;

            // Position is accumulated in myPos rather than read back, so anything else that moves
            // the transform is overwritten each step.
            myTrans.position = myPos;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                other.gameObject.GetComponent<PlayerHealth>().TakeDamage(attackDamage);
                Destroy();
            }
            else if (other.gameObject.tag == "Ground")
            {
                Destroy();
            }
        }

        void Destroy()
        {
            trail.enabled = false;

            iTween.ValueTo(gameObject,
                iTween.Hash(
                    "from",                     1f,
                    "to",                       0f,
                    "time",                     0.3f,
                    "onupdatetarget",           gameObject,
                    "onupdate",                "tweenOnUpdateCallBack",
                    "easetype",                 iTween.EaseType.easeOutQuad
                ));
        }

        void tweenOnUpdateCallBack(float value)
        {
            var tempColor = spriteRenderer.color;
            tempColor.a = value;
            spriteRenderer.color = tempColor;
            if (circleCollider2D.enabled)
            {
                // Once alpha falls below 0.5 the collider turns off, so a fading bullet can no
                // longer trigger hits.
                if (value < 0.5f)
                {
                    circleCollider2D.enabled = false;
                }
            }

            if (value == 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
