/*
 * Counts enemy deaths: each ChangeEnemyDead call adds one to both GameManager.enemyCount and the
 * child Text, which starts at 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class EnemyManager : MonoBehaviour
{
    int seedCount;
    Text text;
    int count;
    GameManager gm;

    void Start()
    {
        gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        text = GetComponentInChildren<Text>();
        text.text = "0";
    }

    public void ChangeEnemyDead()
    {
        count++;
        gm.enemyCount = count;
        text.text = count.ToString();
    }
}
