/*
 * Reads the mouse every frame and writes it into the shared SlasherData as world and canvas
 * positions, velocities and a slash direction. While Fire1 is held, the slasher's collider and
 * trail are on and its RectTransform follows the cursor. When Fire1 is released, both are turned
 * off.
 */
using NinjaGame.ext;
using NinjaGame.model;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using ValraRia.Utilities;

namespace NinjaGame.view {
  public class SlasherMovementNinjaGameView : View {
    public TrailRenderer TrailRenderer;
    public Collider2D Collider2D;
    private RectTransform rect;
    public ModelSlasherData SlasherData { get; set; }
    private Camera GameCam;

    void Awake() {
      GameCam = GameObject.FindGameObjectWithTag ("NinjaCam").GetComponent<Camera>();
    }

    protected void Start() {
      rect = GetComponent<RectTransform>();
      // Puts the trail on a named sorting layer with a high order so that it draws over the game
      // elements.
      TrailRenderer.sortingLayerName =  "MinigameGameElements";
      TrailRenderer.sortingOrder = 100;
    }
		
		
    void Update () {
      if (SlasherData == null) {
        return;
      }

      
      // On the first frame that has data, the canvas is cached and both world positions are set to
      // the cursor, so the first measured movement is zero.
      if (SlasherData.Canvas == null) {
        SlasherData.Canvas = GetComponentInParent<Canvas>();
        SlasherData.WorldPosition = SlasherData.LastPositon = GameCam.ScreenToWorldPoint (Input.mousePosition);
      }
			
      SlasherData.IsActive = Input.GetButton ("Fire1");
      SlasherData.WorldPosition = GameCam.ScreenToWorldPoint (Input.mousePosition);
      // A world-space movement for this frame. It is replaced by the canvas-space movement below
      // while the button is held.
      SlasherData.AnchoredVelocity = SlasherData.WorldPosition - SlasherData.LastPositon;
			
      if (SlasherData.IsActive) {
        Collider2D.enabled = true;
        TrailRenderer.enabled = true;
				
        var anchoredPosition = Input.mousePosition;
        // Dividing by the canvas scale factor turns screen pixels into anchored units. The check
        // avoids dividing by zero.
        if (SlasherData.Canvas.scaleFactor != 0) {
          anchoredPosition /= SlasherData.Canvas.scaleFactor;
        }
        rect.anchoredPosition = SlasherData.AnchoredPosition = anchoredPosition;
        if (Input.GetButtonDown ("Fire1")) {
          // On the frame the button is pressed, the previous position is reset so that the gap
          // since the last slash does not count as velocity.
          SlasherData.LastAnchoredPosition = SlasherData.AnchoredPosition;
        }
        SlasherData.AnchoredVelocity = SlasherData.AnchoredPosition - SlasherData.LastAnchoredPosition;
				
        SlasherData.LastAnchoredPosition = SlasherData.AnchoredPosition;
        // This is a zero vector when the cursor has not moved, and FruitColliderView checks for
        // that case.
        SlasherData.SlashDirection = (SlasherData.WorldPosition - SlasherData.LastPositon).normalized;
      }
      else {
        Collider2D.enabled = false;
        TrailRenderer.enabled = false;
      }
			
      // Updated even while inactive, so the first active frame measures only that one frame's
      // movement.
      SlasherData.LastPositon = SlasherData.WorldPosition;
    }

    protected override void OnDestroy () {
      base.OnDestroy ();
      if (Context.firstContext != null) {
        Context.firstContext.RemoveView (this);
      }
    }
  }
}
