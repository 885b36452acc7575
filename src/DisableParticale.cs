/*
 * Stops every particle system in the inspector-set list when the player enters this trigger.
 */
using UnityEngine;

public class DisableParticale : MonoBehaviour {
	[SerializeField]
	private ParticleSystem[] ps;

	private void OnTriggerEnter2D(Collider2D col)
    {
		if(col.gameObject.tag == "Player")
        {
			foreach (var t in ps)
			{
				t.Stop();
			}
		}
	}

}
