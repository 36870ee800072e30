// Stand-in for Unity's UI (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems): events, graphics,
// buttons, sliders, dropdowns, input fields and scroll views that keep their values and fire their events,
// and an event system that turns the pointer into press, drag and click on UI graphics and, through
// a Physics2DRaycaster on a camera, on 2D colliders. Not Unity: a plain stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    /// <summary>Listeners called in the order they were added; a copy (Instantiate) keeps them.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public int listenerCount { get { return listeners.Count; } }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
        internal override UnityEventBase Copy() { var e = (UnityEvent)Activator.CreateInstance(GetType()); e.listeners.AddRange(listeners); return e; }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public int listenerCount { get { return listeners.Count; } }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
        internal override UnityEventBase Copy() { var e = (UnityEvent<T0>)Activator.CreateInstance(GetType()); e.listeners.AddRange(listeners); return e; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public class BaseEventData
    {
        public readonly EventSystem eventSystem;
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public enum InputButton { Left, Right, Middle }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public GameObject pointerPress;
        public GameObject pointerDrag;
        public RaycastResult pointerCurrentRaycast;
        public RaycastResult pointerPressRaycast;
        public InputButton button;
        public bool dragging;
        public int clickCount;
        public Camera pressEventCamera { get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; } }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
    }

    public abstract class BaseRaycaster : MonoBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    /// <summary>Hits the 2D colliders under the pointer as seen by its camera, the highest sorting order first.</summary>
    public class Physics2DRaycaster : BaseRaycaster
    {
        public override Camera eventCamera { get { return GetComponent<Camera>(); } }
        public override void Raycast(PointerEventData eventData, List<RaycastResult> results)
        {
            Camera cam = eventCamera;
            if (cam == null) return;
            Vector3 world = cam.ScreenToWorldPoint(eventData.position);
            // Hits are ordered by sorting order and then z only. Sorting layers are not
            // considered, unlike in Unity's raycaster.
            foreach (RaycastHit2D hit in Physics2D.RaycastAll(world, Vector2.zero)
                .OrderByDescending(h => h.collider.GetComponent<SpriteRenderer>() != null ? h.collider.GetComponent<SpriteRenderer>().sortingOrder : 0)
                .ThenBy(h => h.collider.transform.position.z))
            {
                SpriteRenderer sr = hit.collider.GetComponent<SpriteRenderer>();
                results.Add(new RaycastResult { gameObject = hit.collider.gameObject, module = this, worldPosition = world, screenPosition = eventData.position, sortingOrder = sr != null ? sr.sortingOrder : 0 });
            }
        }
    }

    /// <summary>Hits the raycast-target graphics of a canvas under the pointer, the last drawn first.</summary>
    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get { Canvas c = GetComponent<Canvas>(); return c == null || c.renderMode == RenderMode.ScreenSpaceOverlay ? null : (c.worldCamera ?? Camera.main); }
        }
        public override void Raycast(PointerEventData eventData, List<RaycastResult> results)
        {
            Camera cam = eventCamera;
            Vector3 point = cam == null ? (Vector3)eventData.position : cam.ScreenToWorldPoint(eventData.position);
            var hits = new List<UI.Graphic>();
            Walk(transform, point, hits);
            hits.Reverse();
            foreach (UI.Graphic g in hits)
                results.Add(new RaycastResult { gameObject = g.gameObject, module = this, screenPosition = eventData.position, worldPosition = point });
        }
        static void Walk(Transform t, Vector3 point, List<UI.Graphic> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            // A CanvasGroup with blocksRaycasts off stops the walk here whether or not it is
            // enabled; Unity ignores disabled groups.
            foreach (CanvasGroup g in t.GetComponents<CanvasGroup>()) if (!g.blocksRaycasts) return;
            UI.Graphic graphic = t.GetComponent<UI.Graphic>();
            if (graphic != null && graphic.enabled && graphic.raycastTarget && t is RectTransform rt && Contains(rt, point)) hits.Add(graphic);
            foreach (Transform child in t.children.ToArray()) Walk(child, point, hits);
        }
        static bool Contains(RectTransform rt, Vector3 point)
        {
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            return point.x >= corners[0].x && point.x <= corners[2].x && point.y >= corners[0].y && point.y <= corners[2].y;
        }
    }

    /// <summary>Turns the mouse (or the first touch) into pointer events on what the raycasters hit.</summary>
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        public static EventSystem current { get { return systems.FirstOrDefault(s => s != null); } set { systems.Remove(value); systems.Insert(0, value); } }
        public GameObject currentSelectedGameObject { get; private set; }
        public int pixelDragThreshold = 10;
        PointerEventData pointer;
        bool wasDown;

        void OnEnable() { systems.Add(this); }
        void OnDisable() { systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
            if (selected != null) ExecuteEvents.ExecuteHierarchy<ISelectHandler>(selected, new BaseEventData(this), (h, d) => h.OnSelect(d));
        }


        /// <summary>Every hit of every active raycaster: each canvas's graphics, then each Physics2DRaycaster's colliders.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Canvas hits are all added before any Physics2DRaycaster hit, so the UI always gives
            // the first hit; Unity sorts the results of all raycasters together.
            foreach (Canvas canvas in FindObjectsOfType<Canvas>().OrderByDescending(c => c.sortingOrder))
            {
                if (canvas.transform.parent != null && canvas.transform.parent.GetComponentInParent<Canvas>() != null) continue;
                // A root canvas without a GraphicRaycaster gets one added here, so it receives
                // pointer events; in Unity a canvas with no GraphicRaycaster is not raycast.
                GraphicRaycaster gr = canvas.GetComponent<GraphicRaycaster>() ?? canvas.gameObject.AddComponent<GraphicRaycaster>();
                if (gr.enabled) gr.Raycast(eventData, raycastResults);
            }
            foreach (Physics2DRaycaster r in FindObjectsOfType<Physics2DRaycaster>())
                if (r.enabled) r.Raycast(eventData, raycastResults);
        }

        void Update()
        {
            if (current != this) return;
            bool down = Input.GetMouseButton(0);
            Vector2 position = Input.mousePosition;
            if (Input.touchCount > 0) { down = Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled; position = Input.GetTouch(0).position; }
            if (down && !wasDown) Press(position);
            else if (down && pointer != null) Move(position);
            else if (!down && wasDown && pointer != null) Release(position);
            wasDown = down;
        }

        RaycastResult Hit(PointerEventData data)
        {
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            return results.FirstOrDefault();
        }

        void Press(Vector2 position)
        {
            // clickCount is always 1 here; Unity counts quick successive clicks.
            pointer = new PointerEventData(this) { position = position, pressPosition = position, clickCount = 1 };
            RaycastResult hit = Hit(pointer);
            pointer.pointerCurrentRaycast = hit; pointer.pointerPressRaycast = hit;
            if (hit.gameObject == null) { currentSelectedGameObject = null; return; }
            GameObject pressed = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(hit.gameObject, pointer, (h, d) => h.OnPointerDown(d));
            pointer.pointerPress = pressed ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit.gameObject);
            pointer.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit.gameObject);
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(hit.gameObject) is GameObject sel) SetSelectedGameObject(sel);
        }

        void Move(Vector2 position)
        {
            pointer.delta = position - pointer.position;
            pointer.position = position;
            pointer.pointerCurrentRaycast = Hit(pointer);
            if (pointer.pointerDrag == null) return;
            if ((position - pointer.pressPosition).magnitude >= pixelDragThreshold) pointer.dragging = true;
            if (pointer.dragging && pointer.delta != Vector2.zero)
                ExecuteEvents.Execute<IDragHandler>(pointer.pointerDrag, pointer, (h, d) => h.OnDrag(d));
        }

        void Release(Vector2 position)
        {
            pointer.position = position;
            RaycastResult hit = Hit(pointer);
            pointer.pointerCurrentRaycast = hit;
            GameObject clickTarget = hit.gameObject != null ? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit.gameObject) : null;
            if (clickTarget != null && clickTarget == pointer.pointerPress && !pointer.dragging)
                ExecuteEvents.Execute<IPointerClickHandler>(clickTarget, pointer, (h, d) => h.OnPointerClick(d));
            pointer = null;
        }
    }

    public static class ExecuteEvents
    {
        public static bool Execute<T>(GameObject target, BaseEventData data, Action<T, PointerEventData> f) where T : IEventSystemHandler
        {
            bool any = false;
            foreach (Component c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) { any = true; Run(() => f(h, data as PointerEventData)); }
            return any;
        }
        public static bool Execute<T>(GameObject target, BaseEventData data, Action<T, BaseEventData> f) where T : IEventSystemHandler
        {
            bool any = false;
            foreach (Component c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) { any = true; Run(() => f(h, data)); }
            return any;
        }
        static void Run(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
        public static GameObject ExecuteHierarchy<T>(GameObject root, PointerEventData data, Action<T, PointerEventData> f) where T : IEventSystemHandler
        {
            GameObject target = GetEventHandler<T>(root);
            if (target != null) Execute(target, data, f);
            return target;
        }
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData data, Action<T, BaseEventData> f) where T : IEventSystemHandler
        {
            GameObject target = GetEventHandler<T>(root);
            if (target != null) Execute(target, data, f);
            return target;
        }
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (t.GetComponents<Component>().Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) return t.gameObject;
            return null;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class UIBehaviour : MonoBehaviour { }

    /// <summary>A drawn UI element: colour, raycast target, its RectTransform.</summary>
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        /// <summary>
        /// This is a plain field, so values outside 0 to 1 are kept; Unity's fillAmount setter
        /// clamps to that range.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }


    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        /// <summary>Interactable, active, and no enabled CanvasGroup on it or above it (up to one that ignores
        /// parent groups) has interactable off.</summary>
        public bool IsInteractable()
        {
            bool ignoreParents = false;
            for (Transform t = transform; t != null && !ignoreParents; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    ignoreParents |= g.ignoreParentGroups;
                }
            return interactable && isActiveAndEnabled;
        }
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
    }

    /// <summary>Fires onClick when clicked (a press and release on it) while interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
    }


    /// <summary>Fires onValueChanged when its value changes, clamped to its range.</summary>
    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        public bool wholeNumbers;
        float current;
        public float value
        {
            get { return current; }
            set { float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (v == current) return; current = v; onValueChanged.Invoke(v); }
        }
        public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, current); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
        /// <summary>
        /// This does not round for wholeNumbers here, while Unity's SetValueWithoutNotify applies
        /// the same rounding as value.
        /// </summary>
        public void SetValueWithoutNotify(float v) { current = Mathf.Clamp(v, minValue, maxValue); }
        public void OnPointerDown(PointerEventData eventData) { SetFromPointer(eventData); }
        public void OnDrag(PointerEventData eventData) { SetFromPointer(eventData); }
        void SetFromPointer(PointerEventData e)
        {
            if (!IsInteractable() || !(transform is RectTransform rt)) return;
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            Camera cam = e.pressEventCamera;
            Vector3 p = cam == null ? (Vector3)e.position : cam.ScreenToWorldPoint(e.position);
            // The value always runs left to right along world x across the slider's own rectangle;
            // Unity follows the slider's direction and its fill or handle area.
            normalizedValue = Mathf.InverseLerp(corners[0].x, corners[2].x, p.x);
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [Serializable] public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string text) { this.text = text; } }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        int current;
        public int value { get { return current; } set { int v = Mathf.Clamp(value, 0, Math.Max(options.Count - 1, 0)); if (v == current) return; current = v; onValueChanged.Invoke(v); } }
        /// <summary>
        /// This stores v unclamped, unlike value and unlike Unity, which clamps it to the option
        /// indexes.
        /// </summary>
        public void SetValueWithoutNotify(int v) { current = v; }
        public void ClearOptions() { options.Clear(); current = 0; }
        public void AddOptions(List<string> list) { options.AddRange(list.Select(s => new OptionData(s))); }
        public void AddOptions(List<OptionData> list) { options.AddRange(list); }
        /// <summary>
        /// Does nothing in this stub; Unity updates the caption text and image from the current
        /// option.
        /// </summary>
        public void RefreshShownValue() { }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public int characterLimit;
        string content = "";
        /// <summary>
        /// characterLimit is not applied, so longer text is kept; Unity cuts the text to the limit
        /// when the limit is above zero.
        /// </summary>
        public string text { get { return content; } set { string v = value ?? ""; if (v == content) return; content = v; onValueChanged.Invoke(v); } }
    }

    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// These fields only hold values. The content is never moved by velocity or by dragging,
        /// unlike in Unity's ScrollRect.
        /// </summary>
        public Vector2 velocity;
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true;
    }


}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>The world point on the rectangle's plane under a screen point, seen by the camera (none: screen space).</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // This always returns true, with z set to the rectangle's own z; Unity casts a ray
            // onto the rectangle's plane and returns false when the ray misses.
            worldPoint = cam == null ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z) : cam.ScreenToWorldPoint(screenPoint);
            worldPoint.z = rect.position.z;
            return true;
        }
    }
}
