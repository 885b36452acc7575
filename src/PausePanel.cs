/*
 * Pauses and resumes a level. One toggle sets Time.timeScale, swaps the button icon, plays the
 * panel animation and tweens the camera blur and the master volume. The menu and replay buttons
 * open a confirmation dialog. Its yes button resets volume and time scale, sets
 * General.nextLvlName and loads the Loading scene. Escape and the app going to the background also
 * reach the toggle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class PausePanel : MonoBehaviour {
	public Sprite pauseSprite,playSprite;
	[HideInInspector]
	public bool pause;
	public GameObject dialog;
	public AudioMixer mixer;

	Button pauseBtn;
	Button menuBtn;
	Button replayBtn;
	Animator anim;
	BlurBehind blur;
	void Start () {
		blur = Camera.main.GetComponent<BlurBehind> ();
		anim = GetComponent<Animator> ();
		// Buttons are found by child order: 0 menu, 1 replay, 2 pause, so reordering the children
		// swaps their roles.
		pauseBtn = transform.GetChild (2).GetComponent<Button> ();
		replayBtn = transform.GetChild (1).GetComponent<Button> ();
		menuBtn = transform.GetChild (0).GetComponent<Button> ();

		pauseBtn.onClick.AddListener (() => {
			PauseButtonClick ();
		});
		menuBtn.onClick.AddListener (() => {
			MenuButtonClick ();
		});
		replayBtn.onClick.AddListener (() => {
			ReplayButtonClick ();
		});
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// While a Dialog-tagged object exists, Escape goes to its OnButtonClick instead of the
			// pause toggle.
			if (GameObject.FindGameObjectWithTag ("Dialog")) {
				GameObject.FindGameObjectWithTag ("Dialog").GetComponent<Dialog> ().OnButtonClick ();
			} else {
				PauseButtonClick ();	
			}
		}
	}

	void OnApplicationPause(bool pauseStatus){
		// This only pauses; returning to the app leaves the game paused until the player resumes.
		if (pauseStatus && !pause) {
			PauseButtonClick ();
		}
	}

	public void PauseButtonClick(){
		// The fades of the last click stop here, so they can't pull against the new ones.
		iTween.Stop (gameObject);
		// pause still holds the old state here and flips only at the end.
		if (!pause) {
			Time.timeScale = 0;
			pauseBtn.image.sprite = playSprite;

			anim.SetTrigger ("in");

			// The tweens need ignoretimeScale because timeScale was just set to 0 and would freeze
			// them. Blur reaches radius 2 in 0.5 s and volume reaches -12 in 0.7 s.
			iTween.ValueTo (gameObject, iTween.Hash ( 
				"from", blur.radius,
				"to", 2.0f,
				"time", .5f,
				"onupdatetarget", gameObject,
				"onupdate", "ChangeBlur",
				"easetype", iTween.EaseType.easeOutQuad,
				"ignoretimeScale", true
			));


			float value;
			mixer.GetFloat ("masterVolume", out value);
			iTween.ValueTo (gameObject, iTween.Hash (
				"from", value,
				"to", -12,
				"time", .7f,
				"onupdatetarget", gameObject,
				"onupdate", "ChnageMasterVolume",
				"easetype", iTween.EaseType.linear,
				"ignoretimeScale", true));
		} else {
			Time.timeScale = 1;
			pauseBtn.image.sprite = pauseSprite;
		
			anim.SetTrigger ("out");

			// Resuming tweens blur and volume back to 0, starting from wherever the stopped tweens
			// left them.
			iTween.ValueTo (gameObject, iTween.Hash ( 
				"from", blur.radius,
				"to", 0f,
				"time", .5f,
				"onupdatetarget", gameObject,
				"onupdate", "ChangeBlur",
				"easetype", iTween.EaseType.easeOutQuad,
				"ignoretimeScale", true
			));

			float value;
			mixer.GetFloat ("masterVolume", out value);
			iTween.ValueTo (gameObject, iTween.Hash (
				"from", value,
				"to", 0,
				"time", .7f,
				"onupdatetarget", gameObject,
				"onupdate", "ChnageMasterVolume",
				"easetype", iTween.EaseType.easeOutSine,
				"ignoretimeScale", true));
		}
		pause = !pause;
	}

	void ChnageMasterVolume(float volume){
		mixer.SetFloat ("masterVolume", volume);
	}

	void ChangeBlur(float value){
		blur.radius = value;
	}

	public void MenuButtonClick(){
		ShowExitDialog();
	}

	void ShowExitDialog(){
		GameObject p = (GameObject)Instantiate(dialog);
		p.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
		Dialog d = p.GetComponent<Dialog> ();
		d.message = "می\u200cخوای از بازی خارج بشی؟".faConvert ();
		d.possitiveBtn.onClick.AddListener (() => {
			// Time scale and the mixer level are global and stay as set across scene loads, so
			// both are reset before leaving a paused level.
			mixer.SetFloat ("masterVolume", 0);
			Time.timeScale = 1;
			General.nextLvlName = "Menu";
			SceneManager.LoadScene ("Loading");
		});
		d.possitiveBtn.GetComponentInChildren<Text> ().text = "بله".faConvert ();
		d.negativeBtn.onClick.AddListener (() => {
			//Do nothing when button is clicked
		});
		d.negativeBtn.GetComponentInChildren<Text> ().text = "نه".faConvert ();
	}

	public void ReplayButtonClick(){
		GameObject p = (GameObject)Instantiate(dialog);
		p.transform.SetParent (GameObject.FindGameObjectWithTag ("Canvas").transform, false);
		Dialog d = p.GetComponent<Dialog> ();
		d.message = "می\u200cخوای از اول\nاین مرحله رو بازی کنی؟".faConvert ();
		d.possitiveBtn.onClick.AddListener (() => {
			mixer.SetFloat ("masterVolume", 0);
			Time.timeScale = 1;
			// Replay reloads the current level by passing the active scene's name through Loading.
			General.nextLvlName = SceneManager.GetActiveScene ().name;
			SceneManager.LoadScene ("Loading");
		});
		d.possitiveBtn.GetComponentInChildren<Text> ().text = "بله".faConvert ();
		d.negativeBtn.onClick.AddListener (() => {
		});
		d.negativeBtn.GetComponentInChildren<Text> ().text = "نه".faConvert ();
	}
}
