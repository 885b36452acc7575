/*
 * Ends a level, won or lost, showing coin and kill tallies from GameManager and a rating of one to
 * three stars. On a win it saves the stars and tallies per scene name in PlayerPrefs and animates
 * the stars. On a loss it logs the event, removes the Next button and lets Update drain both
 * tallies toward zero. The buttons return to the menu, replay the level, or load the next scene in
 * build order, or the End Book scene after the last one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndGamePanel : MonoBehaviour
{
    public Text titleTxt;
    public Text coinTxt;
    public Text deadTxt;
    /// <summary>
    /// The creator sets this right after Instantiate, before Start reads it.
    /// </summary>
    public bool lose;
    GameManager gm;
    float currentTime;
    Animator anim;
    GoogleAnalyticsV4 googleAnalytics;
    int star = 1;
    void Start()
    {
        Destroy(GameObject.Find("UI Control Button"));

        anim = GetComponent<Animator>();
        GameObject.Find("Pause Panel").SetActive(false);
        googleAnalytics = GameObject.FindGameObjectWithTag("GoogleAnalytics").GetComponent<GoogleAnalyticsV4>();
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        currentTime = Time.time;

        titleTxt.text = (lose) ? Fa.faConvert("باختی") : Fa.faConvert("تو بردی");
        coinTxt.text = gm.coinCount.ToString() + "/" + gm.coinLenght.ToString();
        deadTxt.text = gm.enemyCount.ToString() + "/" + gm.enemyLenght.ToString();

        // Stars: 1 base, +1 for at least 95% of coins, +1 for leaving at most one enemy alive, so
        // the range is 1 to 3. The integer math truncates: 19 of 20 coins is 95%, but 18 of 19 is
        // 94%. A level without coins (coinLenght 0) gives the coin star.
        if (gm.coinLenght == 0 || (gm.coinCount * 100 / gm.coinLenght) >= 95)
            star++;
        if (gm.enemyLenght - gm.enemyCount <= 1)
            star++;

        if (lose)
        {
            googleAnalytics.LogEvent(new EventHitBuilder()
                .SetEventCategory("OnPlayerDiedEvent")
                .SetEventAction("Lose Game")
                .SetEventLabel(SceneManager.GetActiveScene().name));
            Destroy(GameObject.Find("Next Btn"));
        }
        else
        {
            // Saves only when the new rating is at least the stored one, so a worse replay keeps
            // the earlier stars and tallies; the win event is logged only in that case.
            if (PlayerPrefs.GetInt("star_" + SceneManager.GetActiveScene().name, 0) <= star)
            {
                googleAnalytics.LogEvent(new EventHitBuilder()
               .SetEventCategory("OnWinGameEvent")
               .SetEventAction("End Level")
               .SetEventLabel(SceneManager.GetActiveScene().name));
                PlayerPrefs.SetInt("star_" + SceneManager.GetActiveScene().name, star);
                PlayerPrefs.SetString("coin_" + SceneManager.GetActiveScene().name, coinTxt.text);
                PlayerPrefs.SetString("enemy_" + SceneManager.GetActiveScene().name, deadTxt.text);
            }


        }

        if (!lose)
        {
            StartCoroutine(Star());
        }
    }

    void Update()
    {
        if (!lose)
            return;
        // After a one-second pause, each frame moves the GameManager counts toward zero by a share
        // of 2 * deltaTime and truncates to int: 10 coins at deltaTime 0.016 becomes 9.68, shown
        // as 9. This overwrites the counts in GameManager itself.
        if (Time.time - currentTime < 1f)
            return;

        gm.coinCount = (int)Mathf.Lerp(gm.coinCount, 0, Time.deltaTime * 2f);
        gm.enemyCount = (int)Mathf.Lerp(gm.enemyCount, 0, Time.deltaTime * 2f);
        coinTxt.text = gm.coinCount.ToString() + "/" + gm.coinLenght.ToString();
        deadTxt.text = gm.enemyCount.ToString() + "/" + gm.enemyLenght.ToString();
    }

    /// <summary>
    /// Fires the animator triggers star1 up to starN, one every 0.6 s.
    /// </summary>
    IEnumerator Star()
    {
        GameObject starGameObj = transform.GetChild(0).GetChild(1).gameObject;
        for (int i = 0; i < star; i++)
        {
            yield return new WaitForSeconds(0.6f);
            anim.SetTrigger("star" + (i + 1));
        }
    }

    public void MenuClick()
    {
        General.nextLvlName = "Menu";
        SceneManager.LoadScene("Loading");
    }

    public void ReloadClick()
    {
        if (lose)
        {
            googleAnalytics.LogEvent(new EventHitBuilder()
               .SetEventCategory("OnPlayerDiedEvent")
               .SetEventAction("Reload Game")
               .SetEventLabel(SceneManager.GetActiveScene().name));
        }

        General.nextLvlName = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("Loading");

    }

    public void NextClick()
    {
        if (!isEndLevel())
        {
            General.nextLvlNameBuildIndex = GetNextSceneBuildIndex();
            SceneManager.LoadScene("Loading");
        }
        else
        {
            General.nextLvlName = "End Book";
            SceneManager.LoadScene("Loading");
        }
    }

    /// <summary>
    /// Formats seconds as MM:SS and adds HH: only for an hour or more: 3725 gives 01:02:05, and 65
    /// gives 01:05.
    /// </summary>
    string convertToHHMMSS(float seconds)
    {
        int sec = (int)seconds % 60;
        int min = (int)Mathf.Floor((seconds % 3600) / 60);
        int hr = (int)Mathf.Floor(seconds / 3600);

        string _hr = (hr == 0) ? string.Empty : doubleDigitFormat(hr) + ":";
        string _min = doubleDigitFormat(min) + ":";
        string _sec = doubleDigitFormat(sec);

        return _hr + _min + _sec;
    }

    string doubleDigitFormat(int num)
    {
        return (num < 10) ? "0" + num : num.ToString();
    }

    int GetNextSceneBuildIndex()
    {
        int index = SceneManager.GetActiveScene().buildIndex;
        // Wraps to 0 past the last scene, though NextClick sends that case to End Book instead.
        return ((index + 1) < SceneManager.sceneCountInBuildSettings) ? (index + 1) : 0;
    }

    bool isEndLevel()
    {
        int index = SceneManager.GetActiveScene().buildIndex;
        return !((index + 1) < SceneManager.sceneCountInBuildSettings);
    }

}
