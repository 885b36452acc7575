using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Loading scene: opens General.nextLvlName, or the build index EndGamePanel's Next set when
/// no name is waiting.
/// </summary>
public class Loading : MonoBehaviour
{
    void Start()
    {
        if (string.IsNullOrEmpty(General.nextLvlName))
        {
            SceneManager.LoadScene(General.nextLvlNameBuildIndex);
        }
        else
        {
            SceneManager.LoadScene(General.nextLvlName);
        }
        // Cleared so a later Next, which sets only the build index, is not overridden.
        General.nextLvlName = string.Empty;
    }
}
