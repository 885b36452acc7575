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
    /// <summary>
    /// A disabled renderer gets no OnBecameVisible, so its way back into the camera's view is
    /// checked here.
    /// </summary>
    void Update()
    {
        if (!spriteRenderer.enabled && new Rect(0f, 0f, Screen.width, Screen.height).Contains(Camera.main.WorldToScreenPoint(transform.position)))
        {
            OnBecameVisible();
        }
    }
}
