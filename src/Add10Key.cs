/*
 * One-time pickup per scene: when the Player enters its trigger it adds 10 to the saved "key"
 * count and records a per-scene flag, which Awake checks on later loads to remove the pickup at
 * once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Add10Key : MonoBehaviour {
    AudioSource audio;
    bool active = true;
    void Awake()
    {
        
        if (PlayerPrefs.GetInt("addedKey_" + SceneManager.GetActiveScene().name, 0) == 1)
        {
            Destroy(gameObject);
        }
    }

    void Start () {
        audio = GetComponent<AudioSource>();
    }
	
    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.gameObject.tag == "Player" && active)
        {
            // Cleared before the 1.5 s delayed destroy, so further trigger entries in that window
            // add nothing more.
            active = false;
            audio.Play();
            int key = PlayerPrefs.GetInt("key", 0);
            key += 10;
            PlayerPrefs.SetInt("key",key);
            PlayerPrefs.SetInt("addedKey_" + SceneManager.GetActiveScene().name, 1);
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            Destroy(gameObject,1.5f);
        }
    }
}
