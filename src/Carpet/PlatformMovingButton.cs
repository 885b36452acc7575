/*
 * Runs a one-shot sequence when the player lands on this button: the camera pans to
 * platformMoving, the platform starts, and then the camera and control return to the player. The
 * collision handler disables the player's PlayerController, clears the forward focus and triggers
 * the push animation. It then schedules three Invoke calls: EnableMove after time seconds, and
 * EnablePlayerController and ChangeTargetToPlayer after time + 2. Start must run first, because it
 * caches the camera components, the original focus in f and the delay.
 */
using UnityEngine;
namespace Carpet
{
    public class PlatformMovingButton : MonoBehaviour
    {
        public MovingPlatform platformMoving;
        private Com.LuisPedroFonseca.ProCamera2D.ProCamera2D proCamera2D;
        private Com.LuisPedroFonseca.ProCamera2D.ProCamera2DForwardFocus focus;
        private Transform player;
        private Vector4 f;
        private Animator anim;
        private PlayerController pc;
        private float time = 1f;
        private bool enable = true;
        void Start()
        {
            proCamera2D = GameObject.Find("Main Camera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
            focus = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DForwardFocus>();
            // Stored as x=left, y=right, z=top and w=bottom, the same order ChangeForwardFocus
            // writes them back in.
            f = new Vector4(focus.LeftFocus, focus.RightFocus, focus.TopFocus, focus.BottomFocus);
            anim = GetComponentInParent<Animator>();
            // The delay is a quarter second per unit of distance, capped at 3.5 s: 8 units away
            // gives 2 s, and 20 units gives 5 s, which is capped to 3.5 s.
            time = (Vector3.Distance(platformMoving.transform.position, this.transform.position) / 4);
            time = time > 3.5f ? 3.5f : time;
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            if (coll.gameObject.tag == "Player" && enable)
            {
                enable = false;
                player = coll.gameObject.transform;
                proCamera2D.RemoveAllCameraTargets(0);
                proCamera2D.AddCameraTarget(platformMoving.gameObject.transform);
                Invoke("ChangeTargetToPlayer", time + 2);
                Invoke("EnableMove", time);
                pc = coll.gameObject.GetComponent<PlayerController>();
                pc.enabled = false;
                Invoke("EnablePlayerController", time + 2);
                ChangeForwardFocus(Vector4.zero);
                anim.SetTrigger("push");
            }
        }
        private void EnablePlayerController()
        {
            pc.enabled = true;
        }
        private void ChangeForwardFocus(Vector4 f)
        {
            focus.LeftFocus = f.x;
            focus.RightFocus = f.y;
            focus.TopFocus = f.z;
            focus.BottomFocus = f.w;
        }
        private void EnableMove()
        {
            platformMoving.enabled = true;
        }

        private void ChangeTargetToPlayer()
        {
            proCamera2D.RemoveAllCameraTargets(0);
            proCamera2D.AddCameraTarget(player, 1, 1, 0, new Vector2(0f, 1f));
            // Destroy is deferred to the end of the frame, so the focus restore below still runs.
            Destroy(this);
            ChangeForwardFocus(f);
        }
    }
}
