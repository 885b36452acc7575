/*
 * Skips to the Menu scene on every launch after the first, using a saved flag, and gives an
 * unnamed player a default name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SkipVideo : MonoBehaviour
{
	void Awake()
	{
		int skip = PlayerPrefs.GetInt ("skipVideo", 0);
		if (skip == 1)
			SkipVideoClicked ();

		if (PlayerPrefs.GetString ("name") == string.Empty) {
			// Integer Random.Range excludes its upper bound, so the suffix runs from 1000 to 7999.
			PlayerPrefs.SetString ("name", " زاهد ملک" + Random.Range (1000, 8000));
		}
		PlayerPrefs.SetInt ("skipVideo", 1);
	}

	public void SkipVideoClicked()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		SceneManager.LoadScene ("Menu");
	}
}
