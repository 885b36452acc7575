/*
 * Drives a pop-out settings panel. It loads the music and sound-effect switches from PlayerPrefs,
 * where a missing key counts as on. It applies them to the AudioMixer and the toggle icons, and
 * flips each one on click. Music fades through iTween, which calls ChnageMusicVolume at each step,
 * while effects switch at once. Sprite index 0 shows on and 1 shows off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MorePanel : MonoBehaviour {
	public Animator anim;
	public GameObject aboutPanel;

	public Image musicImg,effectImg;
	public Sprite[] musicSprite,effectSprite;

	public AudioMixer mixer;

	bool isOpen;
	bool music,soundEffect;

	void Start () {
		music = PlayerPrefs.GetInt ("music", 1) == 1 ? true : false;
		soundEffect = PlayerPrefs.GetInt ("soundEffect", 1) == 1 ? true : false;

		if (!music) {
			mixer.SetFloat ("backgroundVolume", -80);
			musicImg.sprite = musicSprite [1];
		} else {
			musicImg.sprite = musicSprite [0];
		}

		if (!soundEffect) {
			mixer.SetFloat ("SFXVolume", -80);
			effectImg.sprite = effectSprite [1];
		} else {
			effectImg.sprite = effectSprite [0];
		}
	}

    public void MoreClicked(){
		if (!isOpen) {
			// The first child turns to 90° over 0.3 s while the animator opens, and back to 0° on
			// close; isOpen flips after either branch.
			iTween.RotateTo (transform.GetChild (0).gameObject, new Vector3 (0f, 0f, 90f), .3f);
			anim.SetTrigger ("open");
		} else {
			iTween.RotateTo (transform.GetChild (0).gameObject, new Vector3 (0f, 0f, 0f), .3f);
			anim.SetTrigger ("close");
		}
		isOpen = !isOpen;		
	}

	public void MusicClicked(){
		// A fade still running from the last click stops, so the newest one ends last.
		iTween.Stop (gameObject);
		if (music) {
			PlayerPrefs.SetInt ("music", 0);
			musicImg.sprite = musicSprite [1];
			float value;
			mixer.GetFloat ("backgroundVolume", out value);
			// Fades from the current level to -80 over 1 s; ignoretimeScale keeps the fade moving
			// while Time.timeScale is 0.
			iTween.ValueTo (gameObject, iTween.Hash ( 
                "from", value,"to", -80,"time", 1f, "onupdatetarget", gameObject,"onupdate", "ChnageMusicVolume","easetype", iTween.EaseType.linear,
				"ignoretimeScale", true));
        } else {
			PlayerPrefs.SetInt ("music", 1);
			musicImg.sprite = musicSprite [0];
			float value;
			mixer.GetFloat ("backgroundVolume", out value);
			// Turning music on fades back to -3 in half a second.
			iTween.ValueTo (gameObject, iTween.Hash ( 
                "from", value,"to", -3,"time", 0.5f, "onupdatetarget", gameObject, "onupdate", "ChnageMusicVolume", "easetype", iTween.EaseType.linear,
				"ignoretimeScale", true));
        }
		music = !music;
	}
	void ChnageMusicVolume(float volume){
		mixer.SetFloat ("backgroundVolume", volume);
	}

	public void EffectClicked(){
		if (soundEffect) {
			PlayerPrefs.SetInt ("soundEffect", 0);
			effectImg.sprite = effectSprite [1];
			mixer.SetFloat ("SFXVolume", -80);
		} else {
			PlayerPrefs.SetInt ("soundEffect", 1);
			effectImg.sprite = effectSprite [0];
			mixer.SetFloat ("SFXVolume", 0);
		}
		soundEffect = !soundEffect;
	}

	public void AboutClicked(){
            // SetParent with false keeps the panel's own local layout under the Canvas-tagged
            // object instead of its world position.
            GameObject panel = (GameObject)Instantiate(aboutPanel);
            panel.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform,false);
	}
}
