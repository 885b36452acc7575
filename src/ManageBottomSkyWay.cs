/*
 * Sets skyWay active or inactive, following the active flag, whenever a Player-tagged collider
 * enters.
 */
using UnityEngine;

public class ManageBottomSkyWay : MonoBehaviour
{
    public GameObject skyWay;
    public bool active;


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            skyWay.SetActive(active);
        }
    }
}
