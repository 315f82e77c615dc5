/*
 * Gives 3D objects UI-Selectable-style behaviour. It receives pointer, select and move events from
 * the EventSystem and tracks pointer-inside, pointer-down and selected flags. From these it
 * derives a SelectionState, and it fires UnityEvents on select, deselect, enter and exit. Every
 * enabled instance registers in a static list, which directional navigation searches using either
 * explicit links or a dot-product score. The search direction comes from the camera, world or
 * local axes. ExecuteInEditMode makes the lifecycle methods run in the editor as well, so
 * registration and clearing also happen there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;
using ValraRia.Events;
using ValraRia.Utilities;
using ValraRia.Patterns;

namespace ValraRia.Dispatchers
{
    /// <summary>
    /// A component that enables basic "menu" like controls over 3d objects, mimics UI.Selectible
    /// </summary>
    [AddComponentMenu("ValraRia/Dispatchers/Event System/Physics Selectible")]
    [SelectionBase]
    [ExecuteInEditMode]
    public class PhysicsSelectible :
        EventSystemDispatcher,
        IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler,
        ISelectHandler, IDeselectHandler, IMoveHandler
    {
        #region Properties

        /// <summary>
        /// Chooses which axes the FindSelectibleOn methods use as the search direction.
        /// </summary>
        public enum NavigationOrientation
        {
            Camera,
            World,
            Local,
        }

        /// <summary>
        /// Priority when computed is Disabled, then Pressed, then Highlighted, then Normal (see
        /// UpdateSelectionState).
        /// </summary>
        public enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Disabled,
        }

        /// <summary>
        /// List holding all of the selectibles currently active in the scene
        /// </summary>
        private static List<PhysicsSelectible> s_selectibles = new List<PhysicsSelectible>();
        /// <summary>
        /// Returns the live list itself, not a copy. OnEnable and OnDisable keep it in step with
        /// enabled instances.
        /// </summary>
        public static List<PhysicsSelectible> allSelectibles { get { return s_selectibles; } }

        /// <summary>
        /// is the selectible interactible
        /// </summary>
        [SerializeField] private bool m_interactible = true;
        /// <summary>
        /// When TrySetProperty reports a change, DeselectIfInvalid drops the EventSystem selection
        /// if this object is now non-interactible and currently selected.
        /// </summary>
        public bool interactible
        {
            get { return m_interactible; }
            set
            {
                if (this.TrySetProperty(ref m_interactible, value))
                {
                    DeselectIfInvalid();
                }
            }
        }

        /// <summary>
        /// the collider, used for getting selectable by camera casting
        /// </summary>
        [SerializeField] private Collider m_collider;
        public Collider selectionCollider
        {
            get { return m_collider; }
            set { this.TrySetProperty(ref m_collider, value); }
        }

        /// <summary>
        /// None excludes this object from pointer selection and from other objects' searches.
        /// Explicit uses the selectOn fields. The Horizontal and Vertical bits, both set by
        /// Automatic, enable the directional search.
        /// </summary>
        [SerializeField] private Navigation.Mode m_navigation;
        public Navigation.Mode navigation
        {
            get { return m_navigation; }
            set { this.TrySetProperty(ref m_navigation, value); }
        }

        [SerializeField] private NavigationOrientation m_navigationOrientation;
        public NavigationOrientation orientation
        {
            get { return m_navigationOrientation; }
            set { this.TrySetProperty(ref m_navigationOrientation, value); }
        }

        /// <summary>
        /// These links are read only when the navigation mode is exactly Explicit. A null link then
        /// means no move in that direction.
        /// </summary>
        [SerializeField] private PhysicsSelectible selectOnLeft;
        [SerializeField] private PhysicsSelectible selectOnUp;
        [SerializeField] private PhysicsSelectible selectOnRight;
        [SerializeField] private PhysicsSelectible selectOnDown;

        /// <summary>
        /// Raised by the matching handlers and by InstantClearState, even when the object is not
        /// interactable.
        /// </summary>
        [SerializeField] public BaseEventDataEvent OnSelected = new BaseEventDataEvent("Event Data");
        [SerializeField] public BaseEventDataEvent OnDeselected = new BaseEventDataEvent("Event Data");
        [SerializeField] public PointerEventDataEvent OnEntered = new PointerEventDataEvent("Event Data");
        [SerializeField] public PointerEventDataEvent OnExited = new PointerEventDataEvent("Event Data");

        /// <summary>
        /// the selectible's current selection state
        /// </summary>
        private SelectionState m_selectionState;
        /// <summary>
        /// Written only by OnEnable and by UpdateSelectionState through CleanSelectionState.
        /// </summary>
        public SelectionState selectionState { get { return m_selectionState; } }



        #endregion

        /// <summary>
        /// is this selectible a part of an interactible group of selectibles
        /// </summary>
        private bool groupIsInteractive = true;
        private Renderer m_renderer;

        /// <summary>
        /// Set true by OnPointerEnter and false by OnPointerExit or InstantClearState.
        /// </summary>
        private bool pointerIsInside;
        /// <summary>
        /// Tracks only the left button. Other buttons return early and leave it untouched.
        /// </summary>
        private bool pointerIsDown;

        private bool isSelected;
        #region Behaviour

        /// <summary>
        /// Both the group flag and the per-object flag must be true.
        /// </summary>
        public bool IsInteractable()
        {
            return groupIsInteractive && m_interactible;
        }

        /// <summary>
        /// is the active selectible
        /// </summary>
        /// <returns></returns>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        /// <summary>
        /// Event Recievers
        /// </summary>

#region IEventSystemHandler Interfaces

        public virtual void OnMove(AxisEventData eventData)
        {
            // Each of the four directions asks the matching finder for a target. Any other
            // direction value is ignored.
            switch (eventData.moveDir)
            {
                case MoveDirection.Left:
                    Navigate(eventData, FindSelectibleOnLeft());
                    break;
                case MoveDirection.Up:
                    Navigate(eventData, FindSelectibleOnUp());
                    break;
                case MoveDirection.Right:
                    Navigate(eventData, FindSelectibleOnRight());
                    break;
                case MoveDirection.Down:
                    Navigate(eventData, FindSelectibleOnDown());
                    break;
            }
        }

        /// <summary>
        /// Non-left buttons are ignored entirely. A left press always marks pointerIsDown, but it
        /// takes selection only when the object is interactable and its navigation mode is not
        /// None.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (IsInteractable() && navigation != Navigation.Mode.None && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }

            pointerIsDown = true;

            CleanSelectionState(eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            pointerIsDown = false;

            CleanSelectionState(eventData);
        }

        /// <summary>
        /// Enter and exit update the flag and fire their events whether or not the object is
        /// interactable. Only the state recompute is gated.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            pointerIsInside = true;

            CleanSelectionState(eventData);
            OnEntered.Invoke(eventData);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            pointerIsInside = false;

            CleanSelectionState(eventData);
            OnExited.Invoke(eventData);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            isSelected = true;

            CleanSelectionState(eventData);
            OnSelected.Invoke(eventData);
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            isSelected = false;

            CleanSelectionState(eventData);
            OnDeselected.Invoke(eventData);
        }
#endregion
        /// <summary>
        /// Selects this Selectible
        /// </summary>
        public virtual void Select()
        {
            // Does nothing when there is no EventSystem or when one is already inside a
            // SetSelectedGameObject call, which avoids a re-entrant selection change.
            if (EventSystem.current == null || EventSystem.current.alreadySelecting)
            {
                return;
            }
            
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// Ends the state and all triggers acting on it to it's original state without animations
        /// </summary>
        protected virtual void InstantClearState()
        {
            // Clears every flag without animation. With no EventSystem, the flags are reset
            // silently. Otherwise a fresh PointerEventData is raised with OnExited and
            // OnDeselected, each only for a flag that was actually set, so listeners see balanced
            // enter/exit and select/deselect pairs.
            pointerIsDown = false;

            var eventSystem = EventSystem.current;
            if (!eventSystem)
            {
                pointerIsInside = false;
                isSelected = false;
                return;
            }

            var eventData = new PointerEventData(EventSystem.current);

            if (pointerIsInside == true)
            {
                pointerIsInside = false;
                OnExited.Invoke(eventData);
            }
            if (isSelected == true)
            {
                isSelected = false;
                OnDeselected.Invoke(eventData);
            }
        }

        /// <summary>
        /// Returns if the current Selectible can be considered highlighted.
        /// </summary>
        /// <param name="eventData"></param>
        /// <returns></returns>
        protected bool IsHighlighted(BaseEventData eventData)
        {
            // Inactive or pressed objects are never highlighted, and a selected object always is.
            // For pointer events, three further cases count; since && binds tighter than ||, each
            // line is one case. The first is a press started on this object and dragged outside
            // it. The second is released and inside while this object is pointerPress. The third
            // is released and inside with nothing pressed. For example, hovering with no press
            // gives down false, inside true and pointerPress null, which matches the third case.
            if (!IsActive())
            {
                return false;
            }
            if (IsPressed())
            {
                return false;
            }

            var isHighlighted = isSelected;
            if (eventData is PointerEventData)
            {
                var pointerEventData = (PointerEventData)eventData;

                isHighlighted = isHighlighted || pointerIsDown && !pointerIsInside && pointerEventData.pointerPress == gameObject;
                isHighlighted = isHighlighted || !pointerIsDown && pointerIsInside && pointerEventData.pointerPress == gameObject;
                isHighlighted = isHighlighted || !pointerIsDown && pointerIsInside && pointerEventData.pointerPress == null;

                return isHighlighted;
            }

            // For non-pointer events, being inside is enough.
            return isHighlighted || pointerIsInside;
        }

        /// <summary>
        /// is this selectible currently pressed down
        /// </summary>
        /// <returns></returns>
        protected bool IsPressed()
        {
            // Needs the pointer both down and inside, so a press dragged outside stops counting as
            // pressed.
            return IsActive() && pointerIsInside && pointerIsDown;
        }

        /// <summary>
        /// update the selection state of the selectible depending on state
        /// </summary>
        /// <param name="eventdata"></param>
        protected void UpdateSelectionState(BaseEventData eventdata)
        {
            // The Disabled branch wins first, then Pressed, and IsHighlighted decides between
            // Highlighted and Normal.
            if (IsActive() && !IsInteractable())
            {
                m_selectionState = SelectionState.Disabled;
            }
            else if (IsPressed())
            {
                m_selectionState = SelectionState.Pressed;
            }
            else
            {
                m_selectionState = IsHighlighted(eventdata) ?
                    SelectionState.Highlighted :
                    SelectionState.Normal;
            }
        }
        #region internal logic
        /// <summary>
        /// Deselect if no longer interactable
        /// </summary>
        private bool DeselectIfInvalid()
        {
            // Returns true only when it actually cleared the selection. It checks m_interactible
            // alone, not the group flag.
            if (m_interactible)
            {
                return false;
            }

            if (EventSystem.current == null)
            {
                return false;
            }

            if (EventSystem.current.currentSelectedGameObject != gameObject)
            {
                return false;
            }

            EventSystem.current.SetSelectedGameObject(null);

            return true;
        }

        protected Renderer Renderer { get { return this.GetComponent(ref m_renderer); } }

        /// <summary>
        /// receive a navigation event attempt
        /// </summary>
        private void Navigate(AxisEventData eventData, PhysicsSelectible selectible)
        {
            // A null event, or a target that is missing or inactive, leaves the selection
            // unchanged.
            if (eventData == null)
            {
                return;
            }

            if (!selectible || !selectible.IsActive())
            {
                return;
            }

            // Assigning selectedObject on event data passes the change to the EventSystem's
            // SetSelectedGameObject. This is how the move is applied; nothing here calls Select.
            eventData.selectedObject = selectible.gameObject;
        }
        #endregion
        #endregion


        #region MonoBehaviour Functions

        protected virtual void Awake()
        {
            // Fills m_collider through the RequireComponent extension. Reset does the same when
            // the component is first added in the editor.
            this.RequireComponent<Collider, BoxCollider>(ref m_collider);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Registers for directional searches. Because OnDisable clears isSelected, a
            // re-enabled object normally starts in Normal.
            s_selectibles.Add(this);

            var state = SelectionState.Normal;

            if (isSelected)
            {
                state = SelectionState.Highlighted;
            }

            m_selectionState = state;
        }

        protected virtual void OnDisable()
        {
            // Unregisters first, so other objects stop finding this one, and then clears its
            // state, firing exit and deselect as needed.
            s_selectibles.Remove(this);

            InstantClearState();
        }

        /// <summary>
        /// Inspector edits write m_interactible directly and bypass the property setter. This
        /// re-check keeps the EventSystem from holding a selection that has just become
        /// non-interactible.
        /// </summary>
        protected override void OnValidate()
        {
            base.OnValidate();

            if (!isActiveAndEnabled)
            {
                return;
            }

            DeselectIfInvalid();
        }

        protected virtual void Reset()
        {
            this.RequireComponent<Collider, BoxCollider>(ref m_collider);
        }

        #endregion

        #region Selectibles FindSelectible_______
        /// <summary>
        /// Find the selectible object to select from a direction vector.
        /// Finds the largest cos(x) angle Dot pair.
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public PhysicsSelectible FindSelectible(Vector3 direction)
        {
            // Scores each candidate as dot(direction, delta) / |delta|², which is cos(angle)
            // divided by distance. For example, with direction (1,0,0), a candidate at delta
            // (2,0,0) scores 2/4 = 0.5 and one at (1,0.5,0) scores 1/1.25 = 0.8, so the nearer one
            // wins. A zero direction, or a candidate at the same position, gives a dot of 0 and
            // matches nothing.
            direction = direction.normalized;

            var bestScore = float.NegativeInfinity;
            PhysicsSelectible result = null;

            var position = transform.position;

            for (int i = 0, c = s_selectibles.Count; i < c; i++)
            {
                var item = s_selectibles[i];

                // Uses Unity's null check, so destroyed entries still in the list are skipped.
                if (!item)
                {
                    continue;
                }

                if (item == this)
                {
                    continue;
                }

                if (!item.IsInteractable())
                {
                    continue;
                }

                // Candidates whose own navigation mode is None are never chosen, matching how
                // OnPointerDown refuses them selection.
                if (item.m_navigation == Navigation.Mode.None)
                {
                    continue;
                }

                var delta = item.transform.position - position;

                float dot = Vector3.Dot(direction, delta);

                // We're out of align we don't want it
                if (dot <= 0)
                {
                    continue;
                }

                float score = dot / delta.sqrMagnitude;

                // are we in a better score zone?
                if (score <= bestScore)
                {
                    continue;
                }

                bestScore = score;
                result = item;
            }

            return result;
        }

        /// <summary>
        /// The selectible object that's found, if any, when explicitly selecting it.
        /// </summary>
        public virtual PhysicsSelectible FindSelectibleOnLeft ()
        {
            // Explicit mode returns the linked field even when it is null. Otherwise, the
            // Horizontal bit (set by Horizontal or Automatic) enables the search, and with
            // neither, null is returned.
            if (m_navigation == Navigation.Mode.Explicit)
            {
                return selectOnLeft;
            }

            if ((Navigation.Mode.Horizontal & m_navigation) != 0)
            {
                var direction = -transform.right;
                switch (m_navigationOrientation)
                {
                    case NavigationOrientation.Camera:
                        // Camera.main is the camera tagged MainCamera. Without one, the Camera
                        // case jumps to the Local case.
                        var camera = Camera.main;
                        if (!camera)
                        {
                            goto case NavigationOrientation.Local;
                        }
                        direction = -camera.transform.right;
                        break;
                    case NavigationOrientation.World:
                        direction = Vector3.left;
                        break;
                    case NavigationOrientation.Local:
                        direction = -transform.right;
                        break;
                }
                return FindSelectible(direction);
            }

            return null;
        }

        /// <summary>
        /// The selectible object that's found, if any, when explicitly selecting it.
        /// </summary>
        public virtual PhysicsSelectible FindSelectibleOnRight()
        {
            // Mirror of FindSelectibleOnLeft, using positive right axes.
            if (m_navigation == Navigation.Mode.Explicit)
            {
                return selectOnRight;
            }

            if ((Navigation.Mode.Horizontal & m_navigation) != 0)
            {
                var direction = transform.right;
                switch (m_navigationOrientation)
                {
                    case NavigationOrientation.Camera:
                        var camera = Camera.main;

                        if (!camera)
                        {
                            goto case NavigationOrientation.Local;
                        }

                        direction = camera.transform.right;
                        break;
                    case NavigationOrientation.World:
                        direction = Vector3.right;
                        break;
                    case NavigationOrientation.Local:
                        direction = transform.right;
                        break;
                }
                return FindSelectible(direction);
            }

            return null;
        }

        /// <summary>
        /// The selectible object that's found, if any, when explicitly selecting it.
        /// </summary>
        public virtual PhysicsSelectible FindSelectibleOnUp()
        {
            // Vertical moves use the Vertical bit. Camera orientation searches along the camera's
            // up axis, but World and Local search along a forward axis, so on those two settings
            // "up" means forward.
            if (m_navigation == Navigation.Mode.Explicit)
            {
                return selectOnUp;
            }

            if ((Navigation.Mode.Vertical & m_navigation) != 0)
            {
                var direction = transform.up;
                switch (m_navigationOrientation)
                {
                    case NavigationOrientation.Camera:
                        var camera = Camera.main;

                        if (!camera)
                        {
                            goto case NavigationOrientation.Local;
                        }

                        direction = camera.transform.up;
                        break;
                    case NavigationOrientation.World:
                        direction = Vector3.forward;
                        break;
                    case NavigationOrientation.Local:
                        direction = transform.forward;
                        break;
                }
                return FindSelectible(direction);
            }

            return null;
        }

        /// <summary>
        /// The selectible object that's found, if any, when explicitly selecting it.
        /// </summary>
        public virtual PhysicsSelectible FindSelectibleOnDown()
        {
            if (m_navigation == Navigation.Mode.Explicit)
            {
                return selectOnDown;
            }

            if ((Navigation.Mode.Vertical & m_navigation) != 0)
            {
                // Mirror of FindSelectibleOnUp: the camera's down axis, or back and -forward for
                // World and Local.
                var direction = -transform.up;
                switch (m_navigationOrientation)
                {
                    case NavigationOrientation.Camera:
                        var camera = Camera.main;

                        if (!camera)
                        {
                            goto case NavigationOrientation.Local;
                        }

                        direction = -camera.transform.up;
                        break;
                    case NavigationOrientation.World:
                        direction = Vector3.back;
                        break;
                    case NavigationOrientation.Local:
                        direction = -transform.forward;
                        break;
                }
                return FindSelectible(direction);
            }

            return null;
        }
        #endregion

        #region Internal Functions
        /// <summary>
        /// The state is recomputed only while the object is active and interactable; otherwise it
        /// keeps its last value. The flags themselves are already updated by the caller.
        /// </summary>
        private void CleanSelectionState(BaseEventData eventData)
        {
            if (!IsActive())
            {
                return;
            }

            if (!IsInteractable())
            {
                return;
            }

            UpdateSelectionState(eventData);
        }
#endregion
    }
}
