/*
 * Scrolls a ScrollRect downward on its own after startDelay seconds, pauses while the user drags
 * and for 1.5 seconds after the last drag, and stops for good at the bottom; Close destroys the
 * parent object that holds the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class AboutUSPanel : MonoBehaviour, IDragHandler
{
    public ScrollRect scrollRect;
    float currentTime;
    bool scroll;
    bool onToch;
    public float speed = 5;
    public float startDelay = 5;

    void Start()
    {
        Invoke("StartScrolling", startDelay);
    }

    void StartScrolling()
    {
        scroll = true;
    }

    public void Close()
    {
        Destroy(transform.parent.gameObject);
    }

    void Update()
    {
        if (currentTime + 1.5f < Time.time)
        {
            onToch = false;
        }

        if (!onToch && scroll)
        {
            scrollRect.verticalNormalizedPosition -= speed * Time.deltaTime;
            // Normalized position 0 is the bottom. With speed 5, the full range from 1 to 0 takes
            // 0.2 seconds.
            if (scrollRect.verticalNormalizedPosition <= 0)
            {
                scroll = false;
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        onToch = true;
        currentTime = Time.time;
    }
}
