/*
 * On-screen arrow that drives the player's horizontal input. Pointer enter sets
 * PlayerController.horizontal to 1 for Right or -1 for any other direction, and pointer exit
 * resets it to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carpet
{
    public class ArrowButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Direct direct;
        public GameObject player;
        PlayerController pController;

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!player)
            {
                player = GameObject.FindGameObjectWithTag("Player");
            }
            // The controller is fetched on each enter, and OnPointerExit relies on an earlier
            // enter having set it.
            pController = player.GetComponent<PlayerController>();
            if (direct == Direct.Right)
            {
                pController.horizontal = 1;
            }
            else
            {
                pController.horizontal = -1;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            pController.horizontal = 0;
        }
    }
}
