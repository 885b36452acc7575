// Stands in for the game's ad-service script (ADManagement, tagged "AdManagment"). No ad network
// here: an ad is always ready, and a shown ad ends at once and raises onRewarded.
using System;
using UnityEngine;

public class ADManagement : MonoBehaviour
{
    public static event Action onVideoReady;
    public static event Action onRewarded;

    void Start()
    {
        // The first ad is ready as soon as the service starts.
        if (onVideoReady != null) onVideoReady();
    }

    public bool IsAdAvailable()
    {
        return true;
    }

    public void ShowAD()
    {
        Debug.Log("Ad shown");
        if (onRewarded != null) onRewarded();
    }
}
