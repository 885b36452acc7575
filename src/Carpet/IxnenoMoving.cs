using UnityEngine;
namespace Carpet
{
    /// <summary>
    /// Object that PushButton starts: it turns itself off at Start and, once enabled, moves to
    /// target and stays there.
    /// </summary>
    public class IxnenoMoving : MonoBehaviour
    {
        public Transform target;
        public float speed = 2f;
        private Vector3 targetPos;
        void Start()
        {
            // Kept from Start, so a target placed under this object does not move away with it.
            targetPos = target.position;
            enabled = false;
        }

        void FixedUpdate()
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
            if (transform.position == targetPos)
            {
                enabled = false;
            }
        }
    }
}
