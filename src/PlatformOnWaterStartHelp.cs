/*
 * On the first player collision, shows hand hints 1 and 3 from StartHelp and pauses the game by
 * setting Time.timeScale to 0. A listener added to the fourth child button of UI Control Button
 * hides those hints and resumes time at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformOnWaterStartHelp : MonoBehaviour
{
    private Transform player;
    private StartHelp startHelp;
    private bool playerOnWood;
    // Start is called before the first frame update
    void Start()
    {
        startHelp = GameObject.Find("Hand ui").GetComponent<StartHelp>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!player)
        {
            if (GameObject.FindGameObjectWithTag("Player"))
                player = GameObject.FindGameObjectWithTag("Player").transform;
            return;
        }
    }
    void OnCollisionEnter2D(Collision2D col)
    {

        // playerOnWood is never cleared, so the pause and the listener are added only once.
        if (col.gameObject.tag == "Player" && !playerOnWood)
        {

            playerOnWood = true;
            startHelp.handItems[1].SetActive(true);
            startHelp.handItems[3].SetActive(true);
            GameObject.Find("UI Control Button").transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
            {
                startHelp.handItems[1].SetActive(false);
                startHelp.handItems[3].SetActive(false);
                Time.timeScale = 1;
            });

            Time.timeScale = 0;
        }
    }

}
