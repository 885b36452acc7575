using UnityEngine;

public class DestroyObject : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Removes the whole GameObject, not just this component.
	/// </summary>
	public void Destroy() {
		Destroy(gameObject);
	}
}
