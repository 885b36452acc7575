using UnityEngine;

/// <summary>
/// Level state: coin and kill counts for the end panel, deaths for the continue price, and the
/// last save point that a continue respawns at.
/// </summary>
public class GameManager : MonoBehaviour
{
    public int coinCount;
    public int coinLenght;
    public int enemyCount;
    public int enemyLenght;
    public int playerDeadCount;
    public GameObject continuePanel;
    public LoadCharacter loadCharacter;
    Vector3 lastSavePoint;

    void Start()
    {
        lastSavePoint = loadCharacter.transform.position;
    }

    public void SetLastSavePoint(Vector3 pos)
    {
        lastSavePoint = pos;
    }

    /// <summary>
    /// Counts the death and opens the continue panel under the canvas.
    /// </summary>
    public void PlayerDead()
    {
        playerDeadCount++;
        GameObject obj = Instantiate(continuePanel);
        obj.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform, false);
    }

    public void ContinueGame()
    {
        loadCharacter.Load(lastSavePoint);
    }
}
