/*
 * Shows a rate prompt from the sixth Awake of a fresh count onward, once Time.time reaches 10.
 * After an answer, Later asks again after eight more Awakes, while Ok or Never wait 105.
 */
using UnityEngine;

public class RateUS : MonoBehaviour {

	void Awake(){
		int c = PlayerPrefs.GetInt ("rateCount", -1);
		c++;
		PlayerPrefs.SetInt ("rateCount", c);
		if (c < 5 || Time.time < 10)
			Destroy (gameObject);
	}

	public void Ok(){
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var h = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass b = new AndroidJavaClass("ir.elbebex.Utils");
            b.CallStatic("intentRate",h,Application.bundleIdentifier);
        PlayerPrefs.SetInt ("rateCount", -100);
		Destroy (gameObject);
	}

	public void Later(){
		PlayerPrefs.SetInt ("rateCount", -3);
		Destroy (gameObject);
	}

	public void Never(){
		PlayerPrefs.SetInt ("rateCount", -100);
		Destroy (gameObject);
	}
}
