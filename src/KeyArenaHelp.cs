/*
 * Removes its own GameObject when End is called.
 */
using UnityEngine;

public class KeyArenaHelp : MonoBehaviour {

	private void End(){
		Destroy(gameObject);
	}
}
