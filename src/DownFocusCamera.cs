/*
 * Shifts the camera view 2 units downward while the player is inside this trigger.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class DownFocusCamera : MonoBehaviour {

	private ProCamera2D proCamera2D;
	
	// Use this for initialization
	void Start () {
		proCamera2D = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<ProCamera2D>();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			proCamera2D.OverallOffset = new Vector2(0, -2);
		}	
	}
	
	void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			// Exit resets the offset to zero, not to whatever it was before entry.
			proCamera2D.OverallOffset = new Vector2(0, 0);
		}
	}

}
