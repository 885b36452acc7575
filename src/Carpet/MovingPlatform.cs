using UnityEngine;
namespace Carpet
{
    /// <summary>
    /// Platform that PlatformMovingButton starts: it turns itself off at Start and, once enabled,
    /// moves back and forth along its platformType axis (rightLeft on x, topDown on y).
    /// </summary>
    public class MovingPlatform : MonoBehaviour
    {
        public PlatformType platformType;
        public float distance = 3f;
        public float speed = 1f;
        private Vector3 pointA;
        private Vector3 pointB;
        private bool flag = true;
        void Start()
        {
            // The far end is distance away from where the platform stands in the scene.
            pointA = transform.position;
            pointB = pointA + (platformType == PlatformType.rightLeft ? Vector3.right : Vector3.up) * distance;
            // Waits for the button, which enables it after the camera has reached it.
            enabled = false;
        }

        void FixedUpdate()
        {
            Vector3 target = flag ? pointB : pointA;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            // Turns back at each end.
            if (transform.position == target)
            {
                flag = !flag;
            }
        }
    }
}
