// Stand-in for the Unity engine: UI, events and the event system. Nothing is drawn; the event system's
// raycasts find nothing; events and button clicks are real listener lists.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        readonly List<(Object target, string method, object arg)> bound = new List<(Object, string, object)>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>Host call: a binding made in the scene, which copies of the object keep, pointed at the copy.</summary>
        public void AddPersistentListener(Object target, string method, object arg = null) => bound.Add((target, method, arg));

        public void Invoke()
        {
            foreach (var (target, method, arg) in bound.ToArray())
            {
                if (!target) continue;
                foreach (var m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    if (m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1) && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                    {
                        m.Invoke(target, arg == null ? null : new[] { arg });
                        break;
                    }
            }
            foreach (var l in listeners.ToArray()) l();
        }

        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var (t, m, a) in bound) e.bound.Add(((Object)Object.CopyValue(t, map), m, Object.CopyValue(a, map)));
            return e;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
        protected bool IsDestroyed() => destroyed;
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { public GameObject gameObject; }

    public class EventSystem : UIBehaviour
    {
        static EventSystem _current;
        public static EventSystem current
        {
            // Unity gives null when no event system exists; this getter instead creates one on a
            // new GameObject at first read.
            get { if (_current == null) _current = new GameObject("EventSystem").AddComponent<EventSystem>(); return _current; }
            set => _current = value;
        }
        /// <summary>
        /// Always null here, and IsPointerOverGameObject is always false. Unity reports the
        /// selected object and whether the pointer is over UI.
        /// </summary>
        public GameObject currentSelectedGameObject => null;
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender }
    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        /// <summary>
        /// Rough sizes from character and line counts, not font metrics as in Unity: 10 characters
        /// at size 14 give 84 wide, and two lines at size 14 give 33.6 high.
        /// </summary>
        public float preferredWidth => text.Length * fontSize * 0.6f;
        public float preferredHeight => text.Split('\n').Length * fontSize * 1.2f;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : UIBehaviour
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to the screen centre, less the rectangle's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - new Vector2(Screen.width / 2f, Screen.height / 2f) - (Vector2)rect.position;
            return true;
        }
    }
}
