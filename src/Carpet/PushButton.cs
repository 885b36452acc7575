/*
 * Plays the same one-shot sequence for an IxnenoMoving target, sm. The first player touch locks
 * the player, moves the camera onto sm and plays the push animation. Invoke schedules the rest: sm
 * is enabled after time seconds. Two seconds later the controller is re-enabled, the camera goes
 * back to the player with a (0, 1) offset, the saved focus is restored and the component destroys
 * itself.
 */
using UnityEngine;
namespace Carpet
{
    /// <summary>
    /// Same sequence as PlatformMovingButton, with IxnenoMoving: show it, start it, return to player.
    /// </summary>
    public class PushButton : MonoBehaviour
    {
        public IxnenoMoving sm;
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
            f = new Vector4(focus.LeftFocus, focus.RightFocus, focus.TopFocus, focus.BottomFocus);
            anim = GetComponentInParent<Animator>();
            // Example: sm 6 units away gives 1.5 s before it moves; anything farther than 14 units
            // is capped at 3.5 s.
            time = (Vector3.Distance(sm.transform.position, this.transform.position) / 4);
            time = time > 3.5f ? 3.5f : time;
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            if (coll.gameObject.tag == "Player" && enable)
            {
                // Set first, so that repeated contact during the sequence cannot schedule the
                // Invokes a second time.
                enable = false;
                player = coll.gameObject.transform;
                proCamera2D.RemoveAllCameraTargets(0);
                proCamera2D.AddCameraTarget(sm.gameObject.transform);
                Invoke("ChangeTargetToPlayer", time + 2);
                Invoke("EnableMove", time);
                pc = coll.gameObject.GetComponent<PlayerController>();
                pc.enabled = false;
                Invoke("EnablePlayerController", time + 2);
                // All four focus values are zero while sm is the target; the originals saved in f
                // come back in ChangeTargetToPlayer.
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
            sm.enabled = true;
        }

        private void ChangeTargetToPlayer()
        {
            proCamera2D.RemoveAllCameraTargets(0);
            proCamera2D.AddCameraTarget(player, 1, 1, 0, new Vector2(0f, 1f));
            Destroy(this);
            ChangeForwardFocus(f);
        }
    }
}
