/*
 * Shrinks the button to 90% scale while pressed and restores full scale on release, but only while
 * the Button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ButtonEffect : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    RectTransform rect;
    Button btn;

	// Use this for initialization
	void Start () 
    {
        rect = GetComponent<RectTransform>();
        // Both components must be on this same object.
        btn = GetComponent<Button>();
	}
	
    public void OnPointerDown(PointerEventData eventData)
    {
        if (btn.interactable)
        {
            rect.localScale = new Vector2(0.9f, 0.9f);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (btn.interactable)
        {
            rect.localScale = new Vector2(1, 1);
        }
    }
}
