/*
 * Base for components that forward Unity event system callbacks. When enabled or validated, it
 * logs warnings if the scene lacks what those callbacks need to reach this object, and it does
 * nothing else. Checks go through cached component properties. OnEnable checks the event system
 * and then hands over to OnValidate for the per-object checks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ValraRia.Utilities;

namespace ValraRia.Dispatchers
{
  public abstract class EventSystemDispatcher : MonoBehaviour
  {
    #region Components

    /// <summary>
    /// Each property passes its backing field by ref to a ValraRia.Utilities helper.
    /// </summary>
    private Canvas canvas => this.GetComponentInParent(ref _canvas);
    private Canvas _canvas;

    /// <summary>
    /// Dereferences canvas, so it is read only inside the canvas != null branch.
    /// </summary>
    private GraphicRaycaster graphicsRaycaster =>
      canvas.GetComponent(ref _graphicsRaycaster);

    private GraphicRaycaster _graphicsRaycaster;

    private Collider myCollider => this.GetComponent(ref _myCollider);
    private Collider _myCollider;

    private Collider2D myCollider2d => this.GetComponent(ref _myCollider2d);
    private Collider2D _myCollider2d;

    private Image myImage => this.GetComponent(ref _myImage);
    private Image _myImage;

    private PhysicsRaycaster physicsRaycaster =>
      this.FindObjectOfType(ref _physicsRaycaster);

    private PhysicsRaycaster _physicsRaycaster;

    private Physics2DRaycaster physics2dRaycaster =>
      this.FindObjectOfType(ref _physics2dRaycaster);

    private Physics2DRaycaster _physics2dRaycaster;

    private EventSystem eventSystem => this.Resource(ref _eventSystem);
    private EventSystem _eventSystem;

    #endregion

    /// <summary>
    /// Returns early when inactive, and stops at the first event system problem so that only one
    /// warning is logged.
    /// </summary>
    protected virtual void OnEnable()
    {
      if (!enabled || !gameObject.activeInHierarchy) return;

      if (eventSystem == null)
      {
        Debug.LogWarning(
          "There is no enabled Event System in the scene. Event System Dispatchers will not work.",
          this);
        return;
      }

      // Reached only when eventSystem exists, so a null EventSystem.current means that system is
      // not the active one.
      if (EventSystem.current == null)
      {
        Debug.LogWarning(
          "The current Event System is disabled it needs to be enabled for Event System Dispatchers to function",
          eventSystem);
        return;
      }

      // Runs the same component checks as an inspector edit, so they also fire at runtime whenever
      // the component is enabled.
      OnValidate();
    }

    protected virtual void OnValidate()
    {
      if (!enabled || !gameObject.activeInHierarchy) return;

      // The branches are exclusive and tested in order: a canvas parent wins over any collider,
      // and a 3D collider wins over a 2D one.
      if (canvas != null)
      {
        if (graphicsRaycaster == null)
          Debug.LogWarning(
            "This Canvas is missing a GraphicsRayCaster component. Event System Dispatchers will not work on this canvas",
            canvas);
        if (myImage == null || !myImage.enabled)
          Debug.LogWarning(
            "UI Elements using EventSystem Dispatchers must have an enabled Image component to function",
            this);
      }
      else if (myCollider != null)
      {
        if (physicsRaycaster == null)
          Debug.LogWarning(
            "There are no enabled Physics Raycasters in the scene. Event System Dispatchers with 3D Colliders will not function without one",
            this);
      }
      else if (myCollider2d != null)
      {
        if (physics2dRaycaster == null)
          Debug.LogWarning(
            "There are no enabled Physics 2D Raycasters in the scene. Event System Dispatchers with 3D Colliders will not function without one",
            this);
      }
      else
      {
        Debug.LogWarning(
          "This Gameobject is missing a Collider. Colliders are needed in order for Event System Dispatchers to function",
          gameObject);
      }
    }
  }
}
