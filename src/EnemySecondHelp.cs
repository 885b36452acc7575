/*
 * Remembers the starting child count. When a child is added later, it keeps the newest child as
 * enemy and looks up the Player-tagged object, and does this only while enemy is unset.
 */
using UnityEngine;

public class EnemySecondHelp : MonoBehaviour
{
    private int currentChild;
    private GameObject player;
    private GameObject enemy;
    void Start()
    {
        currentChild = transform.childCount;
    }

    // Update is called once per frame
    void Update()
    {
        if (!enemy && transform.childCount > currentChild)
        {
            enemy = transform.GetChild(transform.childCount - 1).gameObject;
            player = GameObject.FindGameObjectWithTag("Player");
        }
    }
}
