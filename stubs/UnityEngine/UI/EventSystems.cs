// Stand-in for UnityEngine.EventSystems (engine): event data, handler interfaces, the event system and its pointer input.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public class BaseEventData
    {
        protected EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public GameObject selectedObject
        {
            get => m_EventSystem ? m_EventSystem.currentSelectedGameObject : null;
            set { if (m_EventSystem) m_EventSystem.SetSelectedGameObject(value, this); }
        }
    }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public MoveDirection moveDir { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public Camera pressEventCamera { get; set; }
        public Camera enterEventCamera { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public abstract class BaseRaycaster : UIBehaviour { }
    /// <summary>
    /// These raycasters have empty bodies here, and Raycast below tests only Graphics, so colliders
    /// are never hit, unlike Unity's PhysicsRaycaster and Physics2DRaycaster.
    /// </summary>
    public class PhysicsRaycaster : BaseRaycaster { }
    public class Physics2DRaycaster : PhysicsRaycaster { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        public static EventSystem current
        {
            // Unity returns the first event system registered as it is enabled, but this getter
            // searches the scene with FindObjectOfType whenever the cached one is missing or
            // inactive.
            get { if (!s_Current || !s_Current.isActiveAndEnabled) s_Current = FindObjectOfType<EventSystem>(); return s_Current; }
            set => s_Current = value;
        }

        GameObject m_Selected;
        public GameObject currentSelectedGameObject => m_Selected;
        public bool alreadySelecting { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting) { Debug.LogError("Attempting to select " + (selected ? selected.name : "null") + " while already selecting an object."); return; }
            alreadySelecting = true;
            try
            {
                if (selected == m_Selected) return;
                Send<IDeselectHandler>(m_Selected, h => h.OnDeselect(pointer));
                m_Selected = selected;
                Send<ISelectHandler>(m_Selected, h => h.OnSelect(pointer));
            }
            finally { alreadySelecting = false; }
        }

        // ---- Pointer input, driven by the host (one pointer; screen coordinates) ----
        static PointerEventData s_Pointer;

        // Calls f on every enabled component of go implementing T; exceptions are logged, as Unity's event dispatch does.
        static bool Send<T>(GameObject go, Action<T> f) where T : class
        {
            if (!go) return false;
            bool sent = false;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    sent = true;
                    try { f(h); } catch (Exception e) { Debug.LogException(e); }
                }
            return sent;
        }

        // The first object from go up through its parents that handles T.
        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (var t = go ? go.transform : null; t != null; t = t.parent)
                foreach (var c in t.GetComponents<Component>())
                    if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        static GameObject SendUp<T>(GameObject go, Action<T> f) where T : class
        {
            var h = Handler<T>(go);
            Send(h, f);
            return h;
        }

        // Whether a raycast can reach go: active, no disabled Canvas and no CanvasGroup blocking raycasts above it.
        public static bool Reachable(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return false;
            bool groups = true;
            for (var t = go.transform; t != null; t = t.parent)
            {
                var canvas = t.GetComponent<Canvas>();
                if (canvas && !canvas.enabled) return false;
                var g = t.GetComponent<CanvasGroup>();
                if (groups && g && g.enabled)
                {
                    if (!g.blocksRaycasts) return false;
                    if (g.ignoreParentGroups) groups = false;
                }
            }
            return true;
        }

        // The topmost raycast-target Graphic under a screen point (highest Canvas sortingOrder, then last drawn).
        public static GameObject Raycast(Vector2 screenPosition)
        {
            // Unity's GraphicRaycaster sorts all hits by sorting layer, sorting order and draw
            // depth, but this picks a single Graphic by Canvas sortingOrder and then its
            // sibling-index path. For example, [0,2] beats [0,1,5] because 2 > 1 at index 1. Root
            // objects add no index, so Graphics under different roots are compared only below
            // their roots. On an equal order and path, the one found later wins, because the test
            // is >= 0.
            Graphic best = null; int bestOrder = int.MinValue; List<int> bestPath = null;
            foreach (var g in FindObjectsOfType<Graphic>())
            {
                if (!g.raycastTarget || !g.isActiveAndEnabled || !Reachable(g.gameObject) || g.rectTransform == null) continue;
                var canvas = g.GetComponentInParent<Canvas>();
                var cam = canvas && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, screenPosition, cam)) continue;
                int order = canvas ? canvas.sortingOrder : 0;
                var path = new List<int>();
                for (var t = g.transform; t.parent != null; t = t.parent)
                    for (int i = 0; i < t.parent.childCount; i++) if (t.parent.GetChild(i) == t) { path.Insert(0, i); break; }
                if (best == null || order > bestOrder || order == bestOrder && Compare(path, bestPath) >= 0) { best = g; bestOrder = order; bestPath = path; }
            }
            return best ? best.gameObject : null;
        }

        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }

        // Presses the pointer at a screen point (or on target, when given, as if the raycast hit it). Returns what it hit.
        public static GameObject PointerDown(Vector2 position, GameObject target = null)
        {
            var go = target ? target : Raycast(position);
            Input.SimulateTouch(0, position, TouchPhase.Began); // the pointer is the first finger for scripts reading Input
            var p = s_Pointer = new PointerEventData(current)
            {
                button = PointerEventData.InputButton.Left, position = position, pressPosition = position,
                eligibleForClick = true, pointerEnter = go,
            };
            p.pointerCurrentRaycast = p.pointerPressRaycast = new RaycastResult { gameObject = go, screenPosition = position, worldPosition = go ? go.transform.position : Vector3.zero };
            for (var t = go ? go.transform : null; t != null; t = t.parent) Send<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(p));
            var es = current;
            if (es && Handler<ISelectHandler>(go) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, p);
            var press = SendUp<IPointerDownHandler>(go, h => h.OnPointerDown(p));
            p.pointerPress = press ? press : Handler<IPointerClickHandler>(go);
            p.pointerDrag = Handler<IDragHandler>(go);
            Send<IInitializePotentialDragHandler>(p.pointerDrag, h => h.OnInitializePotentialDrag(p));
            return go;
        }

        // Moves the held pointer: begins the drag on the first move, then sends drag events.
        public static void PointerMove(Vector2 position)
        {
            var p = s_Pointer;
            if (p == null) return;
            p.delta = position - p.position;
            p.position = position;
            Input.SimulateTouch(0, position, TouchPhase.Moved);
            p.pointerCurrentRaycast = new RaycastResult { gameObject = Raycast(position), screenPosition = position };
            if (!p.pointerDrag) return;
            // Unity starts a drag only once the pointer has moved past the event system's drag
            // threshold, but here the first move of any size begins it. pointerEnter is also never
            // updated while moving, so enter and exit events come only at press and release.
            if (!p.dragging)
            {
                Send<IBeginDragHandler>(p.pointerDrag, h => h.OnBeginDrag(p));
                p.dragging = true;
                if (p.pointerPress != p.pointerDrag)
                {
                    Send<IPointerUpHandler>(p.pointerPress, h => h.OnPointerUp(p));
                    p.eligibleForClick = false;
                    p.pointerPress = null;
                }
            }
            Send<IDragHandler>(p.pointerDrag, h => h.OnDrag(p));
        }

        // Releases the held pointer: up, click when it is released over what it pressed, drop and end drag, exit.
        public static void PointerUp()
        {
            var p = s_Pointer;
            if (p == null) return;
            s_Pointer = null;
            Input.SimulateTouch(0, p.position, TouchPhase.Ended);
            var over = p.pointerCurrentRaycast.gameObject;
            Send<IPointerUpHandler>(p.pointerPress, h => h.OnPointerUp(p));
            var click = Handler<IPointerClickHandler>(over);
            if (p.pointerPress && p.pointerPress == click && p.eligibleForClick)
                Send<IPointerClickHandler>(click, h => h.OnPointerClick(p));
            else if (p.pointerDrag && p.dragging)
                SendUp<IDropHandler>(over, h => h.OnDrop(p));
            if (p.pointerDrag && p.dragging) Send<IEndDragHandler>(p.pointerDrag, h => h.OnEndDrag(p));
            p.eligibleForClick = false; p.pointerPress = null; p.dragging = false; p.pointerDrag = null;
            for (var t = p.pointerEnter ? p.pointerEnter.transform : null; t != null; t = t.parent) Send<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(p));
            p.pointerEnter = null;
        }

        // `click NAME`: a tap on go (false when no raycast could reach it). Button/Toggle check IsActive/IsInteractable themselves.
        public static bool Click(GameObject go)
        {
            if (!Reachable(go)) return false;
            var pos = (Vector2)go.transform.position;
            PointerDown(pos, go);
            PointerUp();
            return true;
        }

        // `touch X Y`: a tap at a screen point. Returns what it hit (or null).
        public static GameObject Touch(Vector2 position)
        {
            var go = PointerDown(position);
            PointerUp();
            return go;
        }

        // `type NAME TEXT`: focuses the InputField on go, sets its text (onValueChanged) and ends the edit (onEndEdit).
        public static bool Type(GameObject go, string text)
        {
            var field = go ? go.GetComponent<InputField>() : null;
            if (!field || !Reachable(go) || !field.IsActive() || !field.IsInteractable()) return false;
            field.Select();
            field.isFocused = true;
            field.text = text;
            field.isFocused = false;
            field.onEndEdit?.Invoke(field.text);
            return true;
        }
    }
}
