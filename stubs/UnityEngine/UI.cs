// Stand-in for Unity UI (UnityEngine.UI), UnityEngine.Events, UnityEngine.EventSystems,
// UnityEngine.SceneManagement and TextMesh Pro (TMPro): the components the scripts use, kept, not drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        /// <summary>
        /// No input raises this event here, unlike a Unity Button, which invokes it on a click.
        /// Only a direct call to onClick.Invoke() runs the listeners.
        /// </summary>
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";

        public Color color { get; set; }

        public TextAnchor alignment { get; set; }

        public Font font { get; set; }

        public int fontSize { get; set; }

        public HorizontalWrapMode horizontalOverflow { get; set; }

        public VerticalWrapMode verticalOverflow { get; set; }
    }

    public class GridLayoutGroup : Behaviour
    {
        public TextAnchor childAlignment { get; set; }

        public Vector2 cellSize { get; set; }

        public Vector2 spacing { get; set; }
    }

    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode
        {
            ScaleWithScreenSize = 1
        }

        public ScaleMode uiScaleMode { get; set; }

        public Vector2 referenceResolution { get; set; }
    }

    public class GraphicRaycaster : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    public class StandaloneInputModule : MonoBehaviour
    {
    }

    public class BaseInput : MonoBehaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scripts only name this namespace; nothing here is called.
    /// </summary>
    public static class SceneManager
    {
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
    }
}
