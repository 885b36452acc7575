/*
 * Shows the result of an arena run: the kill count, a score that counts up with key icons for each
 * hundred points, and the saved best score. Start derives the arena number from the scene name. In
 * the same pass it saves a new best, starts the leaderboard upload and credits keys in
 * PlayerPrefs, so the count-up animation only displays keys already credited. The score upload
 * retries until the server answers without error. The buttons reload the arena, return to the menu
 * through the Loading scene, or open the leaderboard for this arena.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Text;

namespace Carpet
{
    public class EndArenaPanel : MonoBehaviour
    {
        public GameObject key;
        public GameObject dialog;
        public GameObject leaderboard;
        public Text deadTxt;
        public Text scoreTxt;
        public Text bestScoreTxt;
        GameManager gm;
        float currentTime;
        Animator anim;
        GoogleAnalyticsV4 googleAnalytics;
        ArenaManager arenaManager;
        AudioSource audio;
        /// <summary>
        /// Arena number from the scene name, 1 to 4, and any other name keeps 1. It goes into the
        /// upload and is handed to the leaderboard.
        /// </summary>
        int arena = 1;
        void Start()
        {
            audio = GetComponent<AudioSource>();
            switch (SceneManager.GetActiveScene().name)
            {
                case "Arena1":
                    arena = 1;
                    break;
                case "Arena2":
                    arena = 2;
                    break;
                case "Arena3":
                    arena = 3;
                    break;
                case "Arena4":
                    arena = 4;
                    break;
            }
            Destroy(GameObject.Find("UI Control Button"));
            arenaManager = GameObject.FindGameObjectWithTag("ArenaManager").GetComponent<ArenaManager>();
            anim = GetComponent<Animator>();
            GameObject.Find("Pause Panel").SetActive(false);
            googleAnalytics = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
            gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
            currentTime = Time.time;

            deadTxt.text = gm.enemyCount.ToString();
            StartCoroutine(ScoreIncrese(arenaManager.score));

            // Uses <=, so an equal score rewrites the same best, and a run scoring below the
            // stored best leaves it unchanged.
            if (PlayerPrefs.GetInt("Arena" + arena + "_score", 0) <= arenaManager.score)
            {
                PlayerPrefs.SetInt("Arena" + arena + "_score", arenaManager.score);
            }

            // A zero score is neither uploaded nor warned about. Reachability is checked once
            // here, while the upload keeps retrying in the background.
            if (arenaManager.score > 0)
            {
                StartCoroutine(SubmitScore(arenaManager.score));
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    ShowInternetAlertDialog();
                }
            }

            bestScoreTxt.text = PlayerPrefs.GetInt("Arena" + arena + "_score", 0).ToString();
            int key = PlayerPrefs.GetInt("key", 0);
            // Keys earned are the whole hundreds times the arena number: 350 points in Arena3
            // gives 3 * 3 = 9 keys, and 99 points gives none. Scene names outside Arena1 to Arena4
            // add nothing.
            switch (SceneManager.GetActiveScene().name)
            {
                case "Arena1":
                    key += arenaManager.score / 100;
                    break;
                case "Arena2":
                    key += (arenaManager.score / 100) * 2;
                    break;
                case "Arena3":
                    key += (arenaManager.score / 100) * 3;
                    break;
                case "Arena4":
                    key += (arenaManager.score / 100) * 4;
                    break;
            }


            PlayerPrefs.SetInt("key", key);
        }

        void ShowInternetAlertDialog()
        {
            // Returns early when any object tagged Dialog already exists, so no second dialog
            // stacks on it. Destroying the negative button leaves a single acknowledgement button.
            if (GameObject.FindGameObjectWithTag("Dialog"))
                return;
            GameObject obj = Instantiate(dialog);
            obj.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
            Dialog d = obj.GetComponent<Dialog>();
            d.message = Fa.faConvert("مشکل در اتصال به اینترنت\nبرای ثبت امتیاز خود در جدول رده بندی\nباید به اینترنت متصل باشید");
            d.possitiveBtn.GetComponentInChildren<Text>().text = Fa.faConvert("باشه");
            Destroy(d.negativeBtn.gameObject);
        }

        /// <summary>
        /// Counts the displayed score up by one per step, waiting 0.004 s each time. WaitForSeconds
        /// resumes on a frame, so each step takes at least one frame. Each hundred reached starts a
        /// burst of key icons that matches the keys credited in Start: 350 in Arena3 starts three
        /// bursts of three. A score of 0 never updates the text.
        /// </summary>
        IEnumerator ScoreIncrese(int score)
        {
            for (int i = 1; i <= score; i++)
            {
                yield return new WaitForSeconds(0.004f);
                scoreTxt.text = i.ToString();
                audio.Play();
                if (i % 100 == 0)
                {
                    switch (SceneManager.GetActiveScene().name)
                    {
                        case "Arena1":
                            StartCoroutine(InsertKey(1));
                            break;
                        case "Arena2":
                            StartCoroutine(InsertKey(2));
                            break;
                        case "Arena3":
                            StartCoroutine(InsertKey(3));
                            break;
                        case "Arena4":
                            StartCoroutine(InsertKey(4));
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Bursts from different hundreds run as separate coroutines and may overlap. Each icon is
        /// removed two seconds after it appears.
        /// </summary>
        IEnumerator InsertKey(int count)
        {
            int j = 0;
            while (j < count)
            {
                yield return new WaitForSeconds(0.5f);
                GameObject rp = Instantiate(key);
                rp.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
                Destroy(rp, 2f);
                j++;
            }
        }

        public void MenuClick()
        {
            General.nextLvlName = "Menu";
            SceneManager.LoadScene("Loading");
        }

        public void ReloadClick()
        {
            General.nextLvlName = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene("Loading");

        }

        /// <summary>
        /// Builds a JSON body from the device identifier, the Base64 player name, the arena number
        /// and the score. The request name and the body each go through MCrypt.EncryptString into
        /// one form field. Base64 output has no quotes, so the name cannot break the JSON string.
        /// </summary>
        IEnumerator SubmitScore(int score)
        {
            MCrypt mcrypt = new MCrypt();
            String request = mcrypt.EncryptString("submit-score");
            String value = mcrypt.EncryptString("{\"player-id\":\"" + SystemInfo.deviceUniqueIdentifier + "\",\"name\":\"" + Base64Encode(PlayerPrefs.GetString("name")) + "\", \"scene\":" + arena + ", \"score\":" + score + "}");
            WWWForm form = new WWWForm();
            form.AddField("request", request);
            form.AddField("value", value);
            WWW post = new WWW("http://leaderboard.example/CarpetLeaderBoard/CarpetLeaderboard.php", form);
            yield return post;
            // On any error it waits a second and starts a fresh copy, so it retries without limit
            // until a response succeeds or this object is destroyed, which stops its coroutines.
            if (!string.IsNullOrEmpty(post.error))
            {
                yield return new WaitForSeconds(1f);
                StartCoroutine(SubmitScore(score));
            }
            else
            {
                Debug.Log(post.text);
            }

        }

        string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        string Base64Decode(String base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        void ShowDialog()
        {

            if (GameObject.FindGameObjectWithTag("Dialog"))
                return;
            GameObject obj = Instantiate(dialog);
            obj.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
            Dialog d = obj.GetComponent<Dialog>();
            d.message = Fa.faConvert("مشکل در اتصال به اینترنت");
            d.possitiveBtn.GetComponentInChildren<Text>().text = Fa.faConvert("باشه");
            Destroy(d.negativeBtn.gameObject);
        }

        /// <summary>
        /// The leaderboard opens only when the device reports some reachability, and it is handed
        /// this arena's number.
        /// </summary>
        public void LeaderboardClick()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowDialog();
                return;
            }
            GameObject obj = Instantiate(leaderboard);
            obj.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
            obj.GetComponent<ArenaLeaderboard>().arena = arena;
        }
    }
}
