/*
 * Holds the hand hint objects and hides all of them at Start; PlatformOnWaterStartHelp later shows
 * them by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartHelp : MonoBehaviour
{
    public GameObject[] handItems;
    private Transform player;
    void Start()
    {
        for (int i = 0; i < handItems.Length; i++)
        {
            handItems[i].SetActive(false);
        }
    }
}
