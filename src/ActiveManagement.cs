using UnityEngine;

public class ActiveManagement : MonoBehaviour {
    SpriteRenderer spriteRenderer;
	// Use this for initialization
	void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
    /// <summary>
    /// Only the renderer is toggled; the GameObject and its scripts keep running off-screen.
    /// </summary>
    void OnBecameInvisible()
    {
        spriteRenderer.enabled = false;
    }
    void OnBecameVisible()
    {
        spriteRenderer.enabled = true;
    }
}
