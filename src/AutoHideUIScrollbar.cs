/*
 * Fades the ScrollRect's scrollbars in while the user drags and out 1.5 seconds after the last
 * drag. Every frame, each scrollbar's CanvasGroup alpha is lerped toward one shared target. A
 * scrollbar without a CanvasGroup is left alone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class AutoHideUIScrollbar : MonoBehaviour, IDragHandler
{
    float alpha;
    float currentTime;
    ScrollRect scrollRect;
    CanvasGroup scrollbarVertical;
    CanvasGroup scrollbarHorizontal;
    void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
        if (scrollRect.verticalScrollbar != null) {
            scrollbarVertical = scrollRect.verticalScrollbar.GetComponent<CanvasGroup>();
        }
        if (scrollRect.horizontalScrollbar != null) {
            scrollbarHorizontal = scrollRect.horizontalScrollbar.GetComponent<CanvasGroup>();
        }

        if (scrollbarVertical == null && scrollbarHorizontal == null)
        {
            Debug.LogWarning("Must have a horizontal or vertical scrollbar attached to the Scroll Rect for AutoHideUIScrollbar to work");
        }
    }

    void Update()
    {
        if (scrollbarVertical != null)
        {
            // A lerp factor of deltaTime * 5 gives an easing curve: at 60 fps, each frame closes
            // about 8% of the remaining gap.
            scrollbarVertical.alpha = Mathf.Lerp(scrollbarVertical.alpha, alpha, Time.deltaTime * 5f);
        }

        if (scrollbarHorizontal != null)
        {
            scrollbarHorizontal.alpha = Mathf.Lerp(scrollbarHorizontal.alpha, alpha, Time.deltaTime * 5f);
        }

        if (currentTime + 1.5f < Time.time)
        {
            alpha = 0;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        currentTime = Time.time;
        alpha = 1;
    }
}
