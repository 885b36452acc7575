// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems, Sprite, CanvasGroup): the
// components keep their state only, nothing is drawn. The host's part clicks a button with
// button.onClick.Invoke() and calls the pointer handler interfaces of a script itself.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        /// <summary>As the editor does, a button without a set target uses the graphic on its object.</summary>
        public Graphic targetGraphic;
        public Image image
        {
            get { return (targetGraphic ? targetGraphic : GetComponent<Graphic>()) as Image; }
            set { targetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class Dropdown : Selectable
    {
        public int value;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    /// <summary>Keeps the normalized scroll position (0..1, starting at the top left) and moves the
    /// linked scrollbars with it.</summary>
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public Scrollbar horizontalScrollbar, verticalScrollbar;
        Vector2 normalized = new Vector2(0f, 1f);

        public float horizontalNormalizedPosition
        {
            get { return normalized.x; }
            set { normalized.x = Mathf.Clamp01(value); if (horizontalScrollbar) horizontalScrollbar.value = normalized.x; }
        }
        public float verticalNormalizedPosition
        {
            get { return normalized.y; }
            set { normalized.y = Mathf.Clamp01(value); if (verticalScrollbar) verticalScrollbar.value = normalized.y; }
        }
    }
}
