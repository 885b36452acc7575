/*
 * Projectile that moves along its own up axis at speed and damages the player on contact. On
 * hitting the Player or Ground, or when its range time runs out, it fades over 0.3 s with iTween
 * and then removes itself.
 */
using UnityEngine;
using Carpet;

namespace Enemy
{
    public class GunBullet : MonoBehaviour
    {
        public float speed = 3f;
        public float attackDamage = 10f;
        public float rangeTime = 1f;

        SpriteRenderer spriteRenderer;
        CircleCollider2D circleCollider2D;

        private void Start()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            // Starting the fade 0.3 s early makes it end at rangeTime; with the default of 1, the
            // fade begins at 0.7 s.
            Invoke("Destroy", rangeTime - 0.3f);
            circleCollider2D = GetComponent<CircleCollider2D>();
        }
        private void Update()
        {
            transform.position += transform.up * speed * Time.deltaTime;
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.tag == "Player")
            {
                other.gameObject.GetComponent<PlayerHealth>().TakeDamage(attackDamage);
                Destroy();

            }
            else if (other.gameObject.layer == LayerMask.NameToLayer("Ground"))
            {
                Destroy();
            }
        }
        void Destroy()
        {
            // A hit before rangeTime fades now, so the scheduled fade is dropped.
            CancelInvoke("Destroy");
            iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.easeOutQuad));
        }
        void tweenOnUpdateCallBack(float value)
        {
            Color color = spriteRenderer.color;
            color.a = value;
            spriteRenderer.color = color;
            // Halfway through the fade the collider is switched off, so the fading bullet stops
            // triggering.
            if (circleCollider2D.enabled && value < 0.5f)
            {
                circleCollider2D.enabled = false;
            }
            if (value == 0)
            {
                // This calls Unity's Object.Destroy on the game object, not the fade method of the
                // same name.
                Destroy(gameObject);
            }
        }
    }
}
