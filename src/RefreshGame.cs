/*
 * Pressing Escape, which is also the Android back button, returns to Menu by way of the Loading
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RefreshGame : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            General.nextLvlName = "Menu";
            SceneManager.LoadScene("Loading");
        }
    }
}
