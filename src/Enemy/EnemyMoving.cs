using UnityEngine;

namespace Enemy
{
    /// <summary>
    /// Patrol between pointA and pointB (set by EnemyPackageManager) while enabled; the AIs turn
    /// it off while they chase.
    /// </summary>
    public class EnemyMoving : MonoBehaviour
    {
        public Vector3 pointA;
        public Vector3 pointB;
        public float moveSpeed = 0.5f;
        Animator anim;

        private Vector3 localScale;
        private bool toB;
        private void Awake()
        {
            anim = GetComponent<Animator>();
        }
        private void Start()
        {
            localScale = transform.localScale;
        }
        void Update()
        {
            Vector3 dir = (toB ? pointB : pointA) - transform.position;
            // Walks on x only, like the chase, and keeps its height.
            dir.y = 0;
            dir.z = 0;
            float step = moveSpeed * Time.deltaTime;
            // Turns round at each point.
            if (Mathf.Abs(dir.x) <= step)
            {
                toB = !toB;
                return;
            }
            // The sprite faces left at its own scale, so walking right mirrors x.
            transform.localScale = new Vector3(dir.x > 0 ? -localScale.x : localScale.x, localScale.y, localScale.z);
            anim.SetBool("walking", true);
            transform.position += dir.normalized * step;
        }
    }
}
