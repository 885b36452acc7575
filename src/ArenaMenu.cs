/*
 * Arena menu. Start locks both buttons under children 1 to 3 of the first child until PlayerPrefs
 * counts enough puzzles. ArenaClick switches to the Loading scene with an arena name.
 * LeaderboardClick opens an ArenaLeaderboard for the given arena, or a one-button error dialog
 * when there is no network.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Carpet;
using UnityEngine.UI;

public class ArenaMenu : MonoBehaviour
{

    public GameObject dialog;
    public GameObject leaderboard;

    /// <summary>
    /// Entry i-1 gates child i. With 10 puzzles, child 1 (needs 6) stays usable while children 2
    /// and 3 (need 14 and 22) are locked.
    /// </summary>
    int[] puzzleInSesion = { 6, 14, 22, 31 };
    void Start()
    {
        GameObject go = transform.GetChild(0).gameObject;
        var pc = PlayerPrefs.GetInt("puzzleCount", 0);
        for (int i = 1; i < 4; i++)
        {
            if (pc < puzzleInSesion[i - 1])
            {
                go.transform.GetChild(i).GetChild(0).GetComponent<Button>().interactable = false;
                go.transform.GetChild(i).GetChild(1).GetComponent<Button>().interactable = false;
            }
        }

    }

    public void ArenaClick(int arena)
    {
        // The target scene name is stored in General.nextLvlName before the Loading scene is
        // opened.
        General.nextLvlName = "Arena" + arena;
        SceneManager.LoadScene("Loading");
    }

    void ShowDialog()
    {
        // Allows only one dialog at a time: nothing is created while an object tagged Dialog
        // exists.
        if (GameObject.FindGameObjectWithTag("Dialog"))
        {
            return;
        }
        GameObject go = Instantiate(dialog) as GameObject;
        go.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        Dialog diag = go.GetComponent<Dialog>();
        diag.message = System.Collections.Fa.faConvert("مشکل در اتصال به اینترنت");
        diag.possitiveBtn.GetComponentInChildren<Text>().text = System.Collections.Fa.faConvert("باشه");
        Destroy(diag.negativeBtn.gameObject);
    }

    public void LeaderboardClick(int arena)
    {

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowDialog();
            return;
        }

        GameObject go = Instantiate(leaderboard) as GameObject;
        go.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
        // Set before the leaderboard's Start runs, so its first request already uses this arena.
        go.GetComponent<ArenaLeaderboard>().arena = arena;
    }

    public void Backbutton()
    {
        Destroy(gameObject);
    }
}
