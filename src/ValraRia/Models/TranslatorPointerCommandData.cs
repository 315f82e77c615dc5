/*
 * Command that moves an object to where a pointer event hit, reading a PointerEventData stored in
 * the state under customObjectInputName. It picks either the press raycast or the current raycast,
 * along with its camera. It then either moves the Transform itself or writes the point into the
 * state and hands the state to movementDelegator. ScreenPoint mode works on screen positions for
 * UI under a Canvas, while WorldPoint mode uses the raycast's world hit position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Execute PointerEvent Command", menuName = "ScriptableObject Asset/ValraRia/Commands/Translators/PointerEvent")]
    public class TranslatorPointerCommandData : DelegatorCommandData
    {
        public DelegatorCommandData movementDelegator;

        public string customObjectInputName = "pointerEventData";
        public enum Raycaster { PressPointer, CurrentPointer }
        public Raycaster raycastType = Raycaster.CurrentPointer;
        /// <summary>
        /// The raycast and camera are kept in fields on the asset and overwritten on each call.
        /// </summary>
        private RaycastResult raycaster = default(RaycastResult);

        private Camera camera;

        public enum TransformMode { ScreenPoint, WorldPoint }
        public TransformMode transformMode = TransformMode.WorldPoint;


        public override void Execute(CommandStateCache state)
        {
            if (null == state)
                return;

            PointerEventData eventModifed = state.GetCustomObject<PointerEventData>(customObjectInputName);
            if (null == eventModifed)
                return;

            switch (raycastType)
            {
                // The press raycast pairs with the press camera, and the current raycast with the
                // enter camera.
                case Raycaster.PressPointer: raycaster = eventModifed.pointerPressRaycast; camera = eventModifed.pressEventCamera; break;
                case Raycaster.CurrentPointer: raycaster = eventModifed.pointerCurrentRaycast; camera = eventModifed.enterEventCamera; break;
            }

            switch (transformMode)
            {
                case TransformMode.ScreenPoint:
                    // The Canvas found among the parents is cached in the state under "canvas", so
                    // later calls skip the search.
                    Canvas canvas = state.GetCustomObject<Canvas>("canvas");
                    if (!canvas)
                    {
                        canvas = state.gameObject.GetComponentInParent<Canvas>();
                        if (canvas)
                        {
                            state.SetCustomObject<Canvas>("canvas", canvas);
                        }
                    }

                    if (movementDelegator)
                    {
                        // The delegator receives the screen position in state.Vector2 and the
                        // camera under "camera", and it does the moving in place of this command.
                        state.Vector2 = raycaster.screenPosition;
                        state.SetCustomObject<Camera>("camera", camera);
                        movementDelegator.Execute(state);
                        return;
                    }

                    var rectTransform = state.GetComponent<RectTransform>();
                    if (null == rectTransform)
                        return;

                    // A Screen Space Overlay canvas needs a null camera for the screen-to-world
                    // conversion.
                    if (canvas && canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                        camera = null;

                    var worldPointInRectangle = Vector3.zero;
                    // When the screen point does not land on the rectangle's plane, the position
                    // is left unchanged.
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, raycaster.screenPosition, camera, out worldPointInRectangle))
                    {
                        rectTransform.position = worldPointInRectangle;
                    }
                    break;
                case TransformMode.WorldPoint:
                    if (movementDelegator)
                    {
                        // Same hand-off for world points, passed through state.Vector3.
                        state.Vector3 = raycaster.worldPosition;
                        movementDelegator.Execute(state);
                        return;
                    }

                    var transform = state.GetComponent<Transform>();
                    if (null == transform)
                        return;

                    transform.position = raycaster.worldPosition;
                    break;
            }
        }
    }
}
