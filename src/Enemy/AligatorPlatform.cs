/*
 * Tells the spawned "Aligator(Clone)" sibling whether the player is on this platform by setting
 * its playerOnPlatform on collision enter and exit.
 */
using UnityEngine;

namespace Enemy
{
	public class AligatorPlatform : MonoBehaviour
	{
		Aligator aligator;

		void Start ()
		{
		}

		void OnCollisionEnter2D (Collision2D coll)
		{
			Transform spawned = transform.parent.FindChild ("Aligator(Clone)");

			if (spawned && coll.gameObject.tag == "Player") {
				aligator = spawned.GetComponent<Aligator> ();
				aligator.playerOnPlatform = true;
			}
		}

		void OnCollisionExit2D (Collision2D coll)
		{
		
			// Exit only clears the aligator found on an earlier player entry.
			if (aligator && coll.gameObject.tag == "Player") {
				aligator.playerOnPlatform = false;
			}
		}
	}
}
