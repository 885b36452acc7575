/*
 * Runs a boss arena, starting with the walls, both camera trigger objects and the health canvas
 * hidden. When the player enters its trigger, it parents the player to itself, spawns the bus
 * prefab as a child, raises the walls and may fade in boss music. While isOn is set, Update looks
 * for a child named "Player(Clone)" and calls DeadPlayer once it is gone. The boss health scripts
 * call DeadBus when the boss dies. Both endings lower the walls, hide the canvas and stop the
 * music, but only DeadPlayer clears isOn so the arena can start again.
 */
using UnityEngine;
using System.Collections;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

namespace Carpet
{
	public class BossManager : MonoBehaviour
	{
		public GameObject bus;
		public GameObject [] walls;
		/// <summary>
		/// Set by the boss health scripts after their coin burst, so a later boss death under this
		/// manager drops no coins.
		/// </summary>
		public bool insertCoin;
		public AudioMixer mixer;

		bool isOn;

        GameObject player;
		GameObject canvas;
		GameObject proCamera2DTriggerInfluence;
		GameObject proCamera2DTriggerZoom;

        AudioSource audio;

        Vector2 playerStartPositiom;

        void Start ()
		{
			foreach (GameObject wall in walls) {
				wall.SetActive (false);
			}

			// Both camera trigger components must exist under this object; if one is missing,
			// GetComponentInChildren yields null and reading .gameObject throws.
			proCamera2DTriggerInfluence = GetComponentInChildren<ProCamera2DTriggerInfluence> ().gameObject;
			proCamera2DTriggerZoom = GetComponentInChildren<ProCamera2DTriggerZoom> ().gameObject;

			proCamera2DTriggerInfluence.SetActive (false);
			proCamera2DTriggerZoom.SetActive (false);

			// The child objects "Canvas" and "PlayerStartPositiom" are required; if either is
			// missing, these lookups throw.
			canvas = transform.FindChild ("Canvas").gameObject;
			canvas.SetActive (false);

		    audio = GetComponent<AudioSource>();
            playerStartPositiom = transform.FindChild("PlayerStartPositiom").position;
        }

		public void AddBus ()
		{
			// Scenes whose names start with "Arena" keep the camera triggers off during the fight.
			if (!SceneManager.GetActiveScene ().name.StartsWith ("Arena")) {
				proCamera2DTriggerInfluence.SetActive (true);
				proCamera2DTriggerZoom.SetActive (true);
			}

			canvas.SetActive (true);
			// Resets the boss health bar to full before a new fight; the boss health scripts write
			// into this same slider.
			canvas.GetComponentInChildren<Slider> ().value = 100;

			var b = Instantiate (bus);
			b.transform.SetParent (transform, false);

			foreach (GameObject wall in walls) {
				wall.SetActive (true);
			}
		}

		public void AddBus (Vector3 pos)
		{
			if (!SceneManager.GetActiveScene ().name.StartsWith ("Arena")) {
				proCamera2DTriggerInfluence.SetActive (true);
				proCamera2DTriggerZoom.SetActive (true);
			}

			canvas.SetActive (true);
			canvas.GetComponentInChildren<Slider> ().value = 100;

			var b = Instantiate (bus, pos, bus.transform.rotation);
			// With worldPositionStays false, the instance keeps its local position numbers, so pos
			// acts as an offset from this manager; for example, pos (2,0,0) under an unrotated,
			// unscaled manager at (10,0,0) ends at (12,0,0).
			b.transform.SetParent (transform, false);

			foreach (GameObject wall in walls) {
				wall.SetActive (true);
			}
		}

		void Update ()
		{
			// When no child named "Player(Clone)" remains, FindChild yields null and .gameObject
			// throws; the catch treats that as the player's death.
			if (isOn) {
				try {
					player = transform.FindChild ("Player(Clone)").gameObject;
				} catch (System.Exception) {
					DeadPlayer ();
				}
			}
		}

		public void DeadPlayer ()
		{
			proCamera2DTriggerInfluence.SetActive (true);
			proCamera2DTriggerZoom.SetActive (true);
			// Clearing isOn lets the next trigger entry start the fight again. Unlike DeadBus,
			// this path turns the camera triggers back on.
			isOn = false;
			foreach (GameObject wall in walls) {
				wall.SetActive (false);
			}
			// Only the first object found with the "BusEnemy" tag is destroyed, after 0.1 s.
			Destroy (GameObject.FindGameObjectWithTag ("BusEnemy"), 0.1f);
			canvas.SetActive (false);
			StopBossMusic ();
		}

		public void DeadBus ()
		{
			// isOn stays set here, so a later entry does not restart the arena, and Update keeps
			// checking for the player child.
			canvas.SetActive (false);

			foreach (GameObject wall in walls) {
				wall.SetActive (false);
			}

			proCamera2DTriggerInfluence.SetActive (false);
			proCamera2DTriggerZoom.SetActive (false);
			StopBossMusic ();
		}

		void OnTriggerEnter2D (Collider2D other)
		{
			// SetParent with worldPositionStays true keeps the player where it is in the world
			// while making it a child, which the FindChild check in Update depends on.
			if (!isOn && other.tag == "Player") {
				var playerController = other.GetComponent<PlayerController>();
				StartCoroutine(EnablePlayerController(playerController));
				other.transform.SetParent (transform, true);

				isOn = true;
				AddBus ();

                // A missing "music" preference defaults to 1, so music counts as on.
                var music = PlayerPrefs.GetInt("music", 1) == 1 ? true : false;
                if (music)
                {
                    float val0;
                    mixer.GetFloat("bossVolume", out val0);

                    // Music starts only when the mixer's bossVolume is not exactly 0, the level
                    // PlayBossMusic fades up to.
                    if (val0 != 0.0f)
                    {
                        StartCoroutine(PlayBossMusic());
                    }
                }
            }
		}

	    /// <summary>
	    /// Locks the player for 7 s in total: it snaps them to the start height, walks them to the
	    /// start x over 1 s with the run animation, then waits 6 s more before turning control back
	    /// on.
	    /// </summary>
	    IEnumerator EnablePlayerController(PlayerController playerController)
	    {
            // The two-argument Vector3 constructor sets z to 0.
            playerController.gameObject.transform.position = new Vector3(playerController.gameObject.transform.position.x, playerStartPositiom.y);
            playerController.enabled = false;
            playerController.gameObject.GetComponentInChildren<Animator>().SetBool("falling", false);
            playerController.gameObject.GetComponentInChildren<Animator>().SetFloat("speed", 1);
            // Only x is tweened, because y was already set to the start height above.
            iTween.MoveTo(playerController.gameObject, iTween.Hash("x", playerStartPositiom.x, "time", 1.0f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(1.0f);
            playerController.gameObject.GetComponentInChildren<Animator>().SetFloat("speed", 0);
            yield return new WaitForSeconds(6f);
            playerController.enabled = true;
        }

        IEnumerator PlayBossMusic()
        {
            audio.Play();

            // Fades the background level from -7 to -50 over 1 s. Two seconds after the fade
            // starts, the boss level rises from -80 to 0. Both tweens ignore the time scale.
            iTween.ValueTo(gameObject, iTween.Hash("from", -7, "to", -50f, "time", 1f, "onupdatetarget", gameObject, "onupdate", "ChnageBackgroundVolume", "easetype", iTween.EaseType.linear, "ignoretimeScale", true));
            yield return new WaitForSeconds(2f);
            iTween.ValueTo(gameObject, iTween.Hash("from", -80, "to", 0f, "time", 1f, "onupdatetarget", gameObject, "onupdate", "ChnageBossVolume", "easetype", iTween.EaseType.linear, "ignoretimeScale", true));
        }

        void StopBossMusic()
        {
            // Only music that the entry started is stopped; with music off nothing was faded.
            if (!audio || !audio.isPlaying)
                return;
            audio.Stop();
            // The boss track goes back to silent, so the next entry plays it again.
            ChnageBossVolume(-80);
            // Reverses the background fade from PlayBossMusic, raising it from -50 back to -7 over
            // 1 s.
            iTween.ValueTo(gameObject, iTween.Hash("from", -50f, "to", -7f, "time", 1f, "onupdatetarget", gameObject, "onupdate", "ChnageBackgroundVolume", "easetype", iTween.EaseType.linear, "ignoretimeScale", true));
        }

        /// <summary>
        /// Called by name through the "onupdate" strings in the tween hashes, so those strings must
        /// match this name exactly.
        /// </summary>
        void ChnageBackgroundVolume(float value)
        {
            mixer.SetFloat("backgroundVolume", value);
        }

        void ChnageBossVolume(float value)
        {
            mixer.SetFloat("bossVolume", value);
        }
    }
}
