/*
 * Lets a UI press make the player jump, finding the Player-tagged object and caching its
 * controller and health on the first press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carpet{
	public class JumpButton : MonoBehaviour,IPointerDownHandler {

		private GameObject player;
		private PlayerController pController;
		private PlayerHealth pHealth;

		 public void OnPointerDown(PointerEventData eventData){

			if(!player){
				player = GameObject.FindGameObjectWithTag("Player");
				pController = player.GetComponent<PlayerController>();
				pHealth = player.GetComponentInChildren<PlayerHealth>();				
			}
			// A player at zero health or below gets no jump.
			if(pHealth.currentHealth>0.0f)
				pController.Jump();
		}
		
	}
}
