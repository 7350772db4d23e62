// Stand-in for Unity's UI components (UnityEngine.UI) and event system interfaces
// (UnityEngine.EventSystems). Graphics keep their colour, text and sprite; clicks and drags are
// delivered by Host.Click and Host.Drag.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public Vector2 delta;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    /// <summary>A graphic's mesh; nothing draws it.</summary>
    public class VertexHelper
    {
        public void Clear() { }
    }

    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// The colour is set at once and duration is ignored; Unity tweens the CanvasRenderer's
        /// colour over that time and leaves color unchanged.
        /// </summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            m_Color = new Color(targetColor.r, targetColor.g, targetColor.b, useAlpha ? targetColor.a : m_Color.a);
        }

        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            return interactable && isActiveAndEnabled;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public bool isOn = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsInteractable())
                return;
            isOn = !isOn;
            onValueChanged.Invoke(isOn);
        }
    }

    /// <summary>A drag moves the content by its length, over the part of the content wider than the view.</summary>
    public class ScrollRect : MonoBehaviour, IDragHandler
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;

        public void OnDrag(PointerEventData eventData)
        {
            float view = ((RectTransform)transform).rect.width;
            float range = content == null ? view : content.rect.width - view;
            horizontalNormalizedPosition -= eventData.delta.x / range;
        }
    }
}
