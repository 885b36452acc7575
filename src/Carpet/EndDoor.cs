/*
 * Ends the level the first time the player walks into the door. It takes control away from the
 * player, walks them to the door, and plays the door and victory animations and the sound. It then
 * fades out the on-screen controls, blurs the camera and shows an end panel. Timing comes from
 * Invoke and from iTween value tweens whose callbacks write the UI alpha and the blur radius.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Carpet
{
    public class EndDoor : MonoBehaviour
    {
        public GameObject endPanel;
        private ParticleSystem ps;
        private Animator anim;
        private BlurBehind blur;
        /// <summary>
        /// Set on the first player entry; later entries return at once, so the sequence runs once.
        /// </summary>
        private bool open = false;
        private GameObject controller;
        private AudioSource audio;

        void Start ()
        {
            anim = GetComponent<Animator>();
            audio = GetComponent<AudioSource>();
            blur = Camera.main.GetComponent<BlurBehind>();
            ps = GetComponentInChildren<ParticleSystem>();
            controller = GameObject.Find("UI Control Button");
            // Simulating zero seconds and then stopping leaves the particle effect cleared and
            // idle until the door opens.
            ps.Simulate(0);
            ps.Stop();
        }

        public virtual void OnTriggerEnter2D(Collider2D collider2D)
        {
            if (collider2D.gameObject.tag != "Player" || open)
                return;
            // Fast-forwards the effect by 5 seconds so it appears already in full flow when shown.
            ps.Simulate(5);
            ps.Play();
            RemoveUIController();
            open = true;
            GameObject player = collider2D.gameObject;
            // Disabling movement and health keeps input and damage from interfering while the
            // player is walked to the door.
            player.GetComponent<PlayerController>().enabled = false;
            player.GetComponent<PlayerHealth>().enabled = false;
            player.GetComponentInChildren<Animator>().SetFloat("speed", 1);
            
            var temp = transform.position;
            // Only x is taken from the door; the player keeps their own height.
            temp.y = player.transform.position.y;
            iTween.MoveTo(player, temp, 0.75f);
            anim.SetTrigger("end");
            player.GetComponentInChildren<Animator>().SetTrigger("victory");

            // The blur starts at 2.5 s and the panel appears 0.4 s later, well after the 0.75 s
            // walk.
            Invoke("StartBlur", 2.5f);
            Invoke("ShowEndPanel", 2.9f);
            audio.Play();
        }

        void ShowEndPanel()
        {
            GameObject panel = Instantiate(endPanel);
            // Passing worldPositionStays false keeps the panel's UI layout values relative to the
            // canvas.
            panel.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        }

        void RemoveUIController()
        {
            // Fades the controller's CanvasGroup alpha from 1 to 0 over 1.5 s.
            iTween.ValueTo(gameObject,
                iTween.Hash(
                "from", 1f,
                "to", 0f,
                "time", 1.5f,
                "onupdatetarget", gameObject,
                "onupdate", "RemoveUIControllerCallBack",
                "easetype", iTween.EaseType.easeOutQuad
            ));
        }

        void RemoveUIControllerCallBack(float value)
        {
            controller.GetComponent<CanvasGroup>().alpha = value;
        }

        void StartBlur()
        {
            iTween.ValueTo(gameObject,
                iTween.Hash(
                "from", blur.radius,
                "to", 5,
                "time", 1,
                "onupdatetarget", gameObject,
                "onupdate", "tweenOnUpdateCallBack",
                "easetype", iTween.EaseType.easeOutQuad
            ));
        }

        void tweenOnUpdateCallBack(float value)
        {
            blur.radius = value;
        }

    }
}
