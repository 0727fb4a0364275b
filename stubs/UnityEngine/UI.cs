// A plain stand-in for Unity, not the engine: the UI components, events and pointer events that
// the scripts use. The host plays the event system's part and calls the handlers.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> itsListeners = new List<UnityAction>();

        public void AddListener(UnityAction theListener)
        {
            itsListeners.Add(theListener);
        }

        public void Invoke()
        {
            foreach (UnityAction theListener in itsListeners.ToArray())
            {
                theListener();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData theEventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData theEventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData theEventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData theEventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }

        public Sprite pressedSprite { get; set; }

        public Sprite disabledSprite { get; set; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// The sprite state is only stored; this stub never swaps the image's sprite on highlight
        /// or press, unlike Unity's sprite swap transition.
        /// </summary>
        public SpriteState spriteState { get; set; }

        /// <summary>
        /// Passes the click on only while the button is interactable and active.
        /// </summary>
        public void OnPointerClick(PointerEventData theEventData)
        {
            if (interactable && isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Unlike Unity's Toggle, this one has no on/off state and handles no clicks; it only holds the
    /// check mark graphic.
    /// </summary>
    public class Toggle : Selectable
    {
        public Graphic graphic { get; set; }
    }
}
