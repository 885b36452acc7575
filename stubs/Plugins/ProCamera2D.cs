// Stands in for the ProCamera2D camera plug-in, with the members the game's scripts call: the
// camera follows the weighted average of its targets (plus their offsets and OverallOffset);
// the forward focus, influence and zoom triggers only hold their state.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public Vector2 OverallOffset;
        /// <summary>Seconds the camera takes to catch up vertically; 0 follows at once. It follows x at once.</summary>
        public float VerticalFollowSmoothness = 0.15f;

        /// <summary>The duration is not used: the target counts in full at once.</summary>
        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            CameraTarget target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveAllCameraTargets(float duration = 0f)
        {
            CameraTargets.Clear();
        }

        public void MoveCameraInstantlyToPosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        void LateUpdate()
        {
            float x = 0f, y = 0f, h = 0f, v = 0f;
            foreach (CameraTarget target in CameraTargets)
            {
                // A destroyed target (the dead player) no longer counts.
                if (target.TargetTransform == null) continue;
                Vector3 p = target.TargetTransform.position;
                x += (p.x + target.TargetOffset.x) * target.TargetInfluenceH;
                y += (p.y + target.TargetOffset.y) * target.TargetInfluenceV;
                h += target.TargetInfluenceH;
                v += target.TargetInfluenceV;
            }
            Vector3 pos = transform.position;
            if (h > 0f) pos.x = x / h + OverallOffset.x;
            if (v > 0f)
            {
                float targetY = y / v + OverallOffset.y;
                pos.y = VerticalFollowSmoothness <= 0f ? targetY : Mathf.Lerp(pos.y, targetY, Time.deltaTime / VerticalFollowSmoothness);
            }
            transform.position = pos;
        }
    }

    public class ProCamera2DForwardFocus : MonoBehaviour
    {
        public float LeftFocus, RightFocus, TopFocus, BottomFocus;
    }

    public class ProCamera2DTriggerInfluence : MonoBehaviour
    {
    }

    public class ProCamera2DTriggerZoom : MonoBehaviour
    {
    }
}
