/*
 * Offers a player who has just died a few seconds to continue, either by watching a rewarded video
 * or by spending stored keys, and otherwise replaces itself with an end panel. Start finds the ad,
 * analytics and game managers by tag, fixes the key price from the death count and starts a
 * one-second repeating Timer. Every continue path calls GameManager.ContinueGame, clears pause if
 * it is set, and destroys this panel, while the timer reaching zero shows the end panel instead.
 * The key balance lives in PlayerPrefs under "key". The countdown is cancelled while a video,
 * dialog or store is open, and the dialog and store paths restart it when no continue happens.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Carpet
{
    public class ContinuePanel : MonoBehaviour
    {
        /// <summary>
        /// Key price by death count: the first death costs 1, the third 5, and every death from the
        /// sixth on costs 20.
        /// </summary>
        int[] keyCount = new int[] { 1, 3, 5, 10, 15, 20 };
        public Button videoBtn;
        public Text timerTxt;
        public Text keyTxt;
        public Text currentKeyTxt;
        public GameObject endPanel;
        public GameObject endArenaPanel;
        public GameObject dialog;
        public GameObject store;
        GameManager gameManager;
        /// <summary>
        /// Seconds left on the countdown. Timer decrements it, and it is not restored when the
        /// countdown restarts.
        /// </summary>
        int time = 5;
        int decreaseKey;
        ADManagement ads;
        GoogleAnalyticsV4 googleAnalytics;

        private void Start()
        {
            ads = GameObject.FindGameObjectWithTag("AdManagment").GetComponent<ADManagement>();
            if (!ads.IsAdAvailable()) videoBtn.interactable = false;
            googleAnalytics = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
            gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
            timerTxt.text = time.ToString();
            InvokeRepeating("Timer", 1f, 1f);

            // The index is the death count minus one, clamped to the last entry: 3 deaths gives
            // index 2, which is 5 keys, and 7 deaths exceeds the length 6 and gives index 5, which
            // is 20 keys.
            decreaseKey = keyCount[(gameManager.playerDeadCount > keyCount.Length) ? keyCount.Length-1 : gameManager.playerDeadCount- 1];
            keyTxt.text = decreaseKey.ToString();
            int key = PlayerPrefs.GetInt("key", 0);
            currentKeyTxt.text = key.ToString();

            Store.onStoreClosed += OnStoreClosed;
        }

        void OnEnable()
        {
            ADManagement.onVideoReady += OnVideoReady;
            ADManagement.onRewarded += OnRewarded;
        }

        void OnVideoReady()
        {
            videoBtn.interactable = true;
        }

        /// <summary>
        /// A video continue charges no keys; decreaseKey is only logged as the event value. Destroy
        /// takes effect at frame end, so the lines after it still run.
        /// </summary>
        void OnRewarded()
        {
            gameManager.ContinueGame();
            Destroy(gameObject);
            googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("OnPlayerDiedEvent")
                .SetEventAction("Continue Game")
                .SetEventLabel("With Video")
                .SetEventValue(decreaseKey));
            // If the Pause Panel's pause flag is set, its PauseButtonClick handler is called
            // before play resumes.
            PausePanel pausePanel = GameObject.Find("Pause Panel").GetComponent<PausePanel>();
            if (pausePanel.pause) pausePanel.PauseButtonClick();
        }

        public void KeyButtonClick()
        {
            int key = PlayerPrefs.GetInt("key", 0);
            // With enough keys the price is deducted and saved before continuing. Otherwise the
            // countdown stops and a dialog offers the store or dismissal.
            if (key >= decreaseKey)
            {
                key -= decreaseKey;
                PlayerPrefs.SetInt("key", key);
                googleAnalytics.LogEvent(new EventHitBuilder()
                    .SetEventCategory("OnPlayerDiedEvent")
                    .SetEventAction("Continue Game")
                    .SetEventLabel("With Key")
                    .SetEventValue(decreaseKey));
                gameManager.ContinueGame();
                Destroy(gameObject);
                PausePanel pausePanel = GameObject.Find("Pause Panel").GetComponent<PausePanel>();
                if (pausePanel.pause) pausePanel.PauseButtonClick();
            }
            else
            {
                CancelInvoke("Timer");
                GameObject obj = Instantiate(dialog);
                obj.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
                Dialog d = obj.GetComponent<Dialog>();
                d.message = Fa.faConvert("کلید به اندازه کافی نداری\nمیخوای افزایش بدی؟");
                // The positive button opens the store, and closing the store fires OnStoreClosed.
                // The negative button resumes the countdown.
                d.possitiveBtn.onClick.AddListener(() => OpenShop());
                d.possitiveBtn.GetComponentInChildren<Text>().text = Fa.faConvert("فروشگاه");

                d.negativeBtn.onClick.AddListener(() => ResetTime());
                d.negativeBtn.GetComponentInChildren<Text>().text = Fa.faConvert("ولش کن");
            }
        }

        void OnDisable()
        {
            Store.onStoreClosed -= OnStoreClosed;
            ADManagement.onVideoReady -= OnVideoReady;
            ADManagement.onRewarded -= OnRewarded;
        }

        void OnPurchaseSuccess()
        {
           
        }

        void OnPurchaseFailed()
        {
        }

        /// <summary>
        /// Rechecks the balance after the store closes. A purchase that covers the price continues
        /// the game the same way as KeyButtonClick, but without the analytics event; otherwise the
        /// countdown resumes.
        /// </summary>
        void OnStoreClosed()
        {
            int key = PlayerPrefs.GetInt("key", 0);
            if (key >= decreaseKey)
            {

                key -= decreaseKey;
                PlayerPrefs.SetInt("key", key);
                gameManager.ContinueGame();
                PausePanel pausePanel = GameObject.Find("Pause Panel").GetComponent<PausePanel>();
                if (pausePanel.pause) pausePanel.PauseButtonClick();
                Destroy(gameObject);
            }
            else
            {
                ResetTime();
            }
        }

        /// <summary>
        /// Resumes from the remaining time, not from five: if 3 seconds were left when the
        /// countdown stopped, the next tick shows 2.
        /// </summary>
        void ResetTime()
        {
            timerTxt.text = time.ToString();
            InvokeRepeating("Timer", 1f, 1f);
        }
        void OpenShop()
        {
            googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("OnPlayerDiedEvent")
                .SetEventAction("Open Shop"));

            GameObject obj = Instantiate(store);
            obj.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        }

        public void VideoButtonClick()
        {
            // Disabling the button and stopping the timer keeps the countdown from ending the
            // panel while the ad plays; onRewarded then continues the game.
            videoBtn.interactable = false;
            CancelInvoke("Timer");
            ads.ShowAD();
        }

        public void ReloadButtonClick()
        {
            CancelInvoke("Timer");
            // Setting time to 1 and ticking once brings it to 0, so the end panel shows at once.
            time = 1;
            Timer();
        }

        void Timer()
        {
            time--;
            timerTxt.text = time.ToString();
            if(time == 0)
            {
                // Destroy is deferred to frame end, so ShowEndPanel still runs on this object.
                Destroy(gameObject);
                ShowEndPanel();
            }
        }

        void ShowEndPanel()
        {
            // Scenes whose names start with Arena get the arena panel, and every other scene gets
            // the level panel marked as a loss. Setting lose right after Instantiate works because
            // the panel's Start runs later. SetParent with false keeps the prefab's local layout
            // under the Canvas.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.StartsWith("Arena"))
            {
                GameObject obj = Instantiate(endArenaPanel);
                EndArenaPanel ep = obj.GetComponent<EndArenaPanel>();
                obj.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
            }
            else
            {
                GameObject obj = Instantiate(endPanel);
                EndGamePanel ep = obj.GetComponent<EndGamePanel>();
                ep.lose = true;
                obj.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
            }

        }
    }
}
