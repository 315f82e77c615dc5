/*
 * Moves a slashable object along a random curve across the game camera's view, spinning it as it
 * goes. The path is built each time the object is enabled: a five-point arc when IsThrown is set,
 * or a three-point drop otherwise. Update then moves the object along the path by elapsed time.
 * After a slasher hit, the object is left to physics instead of the path. The object destroys
 * itself ScreenTime seconds after it is enabled.
 */
using NinjaGame.ext;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace NinjaGame.view {
  public class SlashableMovementNinjaGameView : View {
    public float ScreenTime = 4f;
    public bool IsThrown = true;
    public float MaxHeight = 0.85f;
    public float MinHeight = 0.5f;
    public float MinXEndpoint = 0.1f;
    public float MaxXEndpoint = 0.9f;
    public float MinSpinSpeed = 3;
    public float MaxSpinSpeed = 12;
    /// <summary>
    /// Control points passed to Utilities.Bezier, with the start at the first index and the end at
    /// the last.
    /// </summary>
    public Vector3[] fruitPathBezier { get; private set; }

    private RectTransform rect;
    private float duration = 0f;
    private Canvas canvas;
    private Quaternion rotationspeed;
    public bool isHit = false;
    private Camera GameCam;

    void Awake() {
      GameCam = GameObject.FindGameObjectWithTag ("NinjaCam").GetComponent<Camera>();
    }

    /// <summary>
    /// IsThrown is read only here, so it has to be set before the object is enabled, as the spawner
    /// does before SetActive(true).
    /// </summary>
    public override void OnEnable() {
       base.OnEnable ();
      canvas = GetComponentInParent<Canvas>();
      rect = GetComponent<RectTransform>();
      float cameraDistance = Mathf.Abs(canvas.transform.position.z - GameCam.transform.position.z);
      // The peak height in viewport units is a random value between MinHeight and MaxHeight times
      // 1.75. With the defaults this is between 0.875 and about 1.49, so the peak can lie above
      // the top of the screen.
      Vector3 peak = GameCam.ViewportToWorldPoint(new Vector3(0f, UnityEngine.Random.Range(MinHeight, MaxHeight) * 1.75f, cameraDistance));
      // The endpoint lies half a viewport height below the bottom of the screen, at a random
      // horizontal position between MinXEndpoint and MaxXEndpoint.
      Vector3 end = GameCam.ViewportToWorldPoint(new Vector3(UnityEngine.Random.Range(MinXEndpoint, MaxXEndpoint), -.5f, cameraDistance));

      if (IsThrown) {
        fruitPathBezier = new Vector3[5];

        fruitPathBezier[0] = transform.position;
        fruitPathBezier[4] = end; // end

        // Control point 2 sits at the horizontal midpoint and at the peak height.
        fruitPathBezier[2].x = Mathf.Lerp(fruitPathBezier[0].x, fruitPathBezier[4].x, .5f);
        fruitPathBezier[2].y = peak.y;
        fruitPathBezier[2].z = transform.position.z;

        fruitPathBezier[1].x = Mathf.Lerp(fruitPathBezier[0].x, fruitPathBezier[4].x, .25f);
        // Control point 1 is a quarter of the way across and three quarters of the way up from the
        // start to the peak.
        fruitPathBezier[1].y = Mathf.Lerp(fruitPathBezier[0].y, fruitPathBezier[2].y, .75f);
        fruitPathBezier[1].z = transform.position.z;

        fruitPathBezier[3].x = Mathf.Lerp(fruitPathBezier[0].x, fruitPathBezier[4].x, .75f);
        // Control point 3 is three quarters of the way across and a quarter of the way down from
        // the peak towards the end.
        fruitPathBezier[3].y = Mathf.Lerp(fruitPathBezier[2].y, fruitPathBezier[4].y, .25f);
        fruitPathBezier[3].z = transform.position.z;
      }
      else {
        fruitPathBezier = new Vector3[3];

        fruitPathBezier[0] = transform.position;
        fruitPathBezier[2] = end;

        // For a drop from the top, the middle control point is placed above the endpoint at the
        // starting height.
        fruitPathBezier[1].x = fruitPathBezier[2].x;
        fruitPathBezier[1].y = fruitPathBezier[0].y;
        fruitPathBezier[1].z = transform.position.z;
      }

      // A random spin speed with a random sign, so the object turns either way.
      float rotationValue = UnityEngine.Random.Range(MinSpinSpeed, MaxSpinSpeed) * (UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1);
      rotationspeed = Quaternion.Euler (Vector3.forward * rotationValue);

      Destroy(gameObject, ScreenTime);
    }

    void Update() {

      duration += Time.deltaTime;

      if (!isHit) {
        // InverseLerp turns elapsed time into path progress clamped to 0..1. For example, with
        // ScreenTime 4 and 2 seconds gone, the object is halfway along the path.
        transform.position = Utilities.Bezier(fruitPathBezier, Mathf.InverseLerp(0f, ScreenTime, duration));
        // The spin is applied once per frame.
        transform.rotation *= rotationspeed;
      }

      if (duration > ScreenTime) {
        Destroy(gameObject);
      }

    }

    /// <summary>
    /// Removing the rigidbody and collider stops further hits, and isHit stops the path movement.
    /// </summary>
    void OnTriggerEnter2D (Collider2D slasher) {
      Destroy (GetComponent<Rigidbody2D> ());
      Destroy (GetComponent<Collider2D> ());
      isHit = true;
    }

    protected override void OnDestroy () {
      base.OnDestroy ();
      if (Context.firstContext != null) {
        Context.firstContext.RemoveView (this);
      }
    }
  }
}
