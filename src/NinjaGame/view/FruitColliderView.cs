/*
 * Handles a fruit being cut by the slasher and then breaking apart. OnTriggerEnter2D records where
 * the slasher first touched the fruit, plays the cut sound and raises OnFruitCollision. Explode
 * later reads that contact point and the shared SlasherData to cut the sprite with SpriteSlicer2D.
 * It then pushes the pieces apart and fades them out with FadeOutSlices. The sliced and exploded
 * flags make each of these steps run at most once per fruit.
 */
using NinjaGame.constant;
using NinjaGame.ext;
using NinjaGame.model;
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace NinjaGame.view {
    public class FruitColliderView : View {
        [Tooltip("Should the fruit use simple slicing mechanics?")]
        public bool SimpleSlice = true;

        /// <summary>
        /// Its bounds give both the contact point and the centre that the cut line passes through.
        /// </summary>
        public BoxCollider2D collider2d;

        public Rigidbody2D body;
        public SpriteRenderer fruitImage;
        public AudioSource fruitAudio;
        /// <summary>
        /// Shared slasher state, whose SlashDirection sets the angle of the cut in Explode.
        /// </summary>
        public ModelSlasherData SlasherData { get; set; }
        [HideInInspector] public UnityEvent OnFruitCollision = new UnityEvent();
        private bool sliced = false;
        private bool exploded = false;
        private Vector3 collisionPoint;
        /// <summary>
        /// A grey tint applied when the fruit explodes, so that it reads as already used.
        /// </summary>
        private Color fadedColor = new Color (0.7f, 0.7f, 0.7f);

        /// <summary>
        /// Only the first contact counts; later overlaps, or any contact after Explode, are
        /// ignored.
        /// </summary>
        void OnTriggerEnter2D (Collider2D slasher) {
            if (exploded || sliced) {
                return;
            }

            // The nearest point on the fruit's bounds to the slasher's centre, stored for Explode.
            collisionPoint = collider2d.bounds.ClosestPoint (slasher.transform.position);

            // Set before SendMessageUpwards below, because that call also reaches this same method
            // on this object, and the flag makes that second call return at once.
            sliced = true;

            if (fruitAudio != null && fruitAudio.clip != null) {
                // The audio object is detached so the sound keeps playing if the fruit is
                // destroyed, and it destroys itself once the clip has finished.
                fruitAudio.transform.SetParent (null);
                fruitAudio.Play ();
                Destroy (fruitAudio.gameObject, fruitAudio.clip.length);
            }

            OnFruitCollision.Invoke ();

            // Passes the hit to every OnTriggerEnter2D on this object and its parents, such as the
            // movement view, which then stops following its path.
            SendMessageUpwards ("OnTriggerEnter2D", slasher);
        }

        /// <summary>
        /// A fruit that was never sliced is only greyed, sent to the back and given gravity. A
        /// sliced fruit is also split into pieces that fly apart.
        /// </summary>
        public void Explode () {
            if (Utilities.IsNull (this) || exploded)
                return;

            exploded = true;
            fruitImage.color = fadedColor;
            fruitImage.sortingOrder = -1;
            // Turning off kinematic mode hands the fruit to the physics engine, so it falls
            // instead of staying still.
            body.isKinematic = false;
            body.sleepMode = RigidbodySleepMode2D.StartAwake;

            //
            // Fruit was Sliced
            //
            if (sliced) {

                //
                // Setup Sliced Halves
                //

                List<SpriteSlicer2DSliceInfo> hits = new List<SpriteSlicer2DSliceInfo> ();

                // The cut line passes through the bounds centre and reaches maxOffset past it on
                // both sides, so it always crosses the whole sprite. For example, extents (1, 1)
                // give about 1.41 + 0.5 = 1.91, a line about 3.83 long.
                if (SimpleSlice) {
                    float maxOffset = collider2d.bounds.extents.magnitude + 0.5f;
                    // If the slasher did not move this frame, SlashDirection is zero, so the
                    // direction from the contact point to the centre is used instead.
                    Vector3 sliceDir = SlasherData.SlashDirection.magnitude == 0 ? (collider2d.bounds.center - collisionPoint).normalized : SlasherData.SlashDirection.ToVec3 ().normalized;
                    Vector3 start = collider2d.bounds.center - sliceDir * maxOffset;
                    Vector3 end = collider2d.bounds.center + sliceDir * maxOffset;
                    SpriteSlicer2D.SliceSprite (start, end, gameObject, true, ref hits);

                    if (hits.Count > 0) {
                        for (int i = 0; i < hits.Count; i++) {
                            for (int j = 0; j < hits [i].ChildObjects.Count; j++) {
                                Collider2D childCollider = hits [i].ChildObjects [j].GetComponent<Collider2D> ();
                                Rigidbody2D childRigidbody = childCollider.GetComponent<Rigidbody2D> ();

                                Vector3 childCenter = childCollider.bounds.center;
                                // The piece's collider is turned off so that it cannot set off
                                // another slice.
                                childCollider.enabled = false;

                                Vector2 childDirection = (childCenter - start).normalized;
                                // Each piece is pushed away from the start of the cut line.
                                childRigidbody.AddForce (childDirection * 300.0f);
                            }
                        }
                        StartCoroutine (FadeOutSlices (hits));
                    }
                }
                //
                // Advanced slicing hook
                //
                else {
                    // The cut goes through the point halfway between the contact point and the
                    // centre, along the slash direction, stretched 1000 units each way.
                    collisionPoint = (collisionPoint + collider2d.bounds.center) * 0.5f;

                    Vector2 start = Utilities.ToVector2 (collisionPoint) - SlasherData.SlashDirection * 1000;
                    Vector2 end = Utilities.ToVector2 (collisionPoint) + SlasherData.SlashDirection * 1000;

                    SpriteSlicer2D.SliceSprite (start, end, gameObject, true, ref hits);

                    if (hits.Count > 0) {
                        for (int i = 0; i < hits.Count; i++) {
                            for (int j = 0; j < hits [i].ChildObjects.Count; j++) {
                                Collider2D childCollider = hits [i].ChildObjects [j].GetComponent<Collider2D> ();
                                Rigidbody2D childRigidbody = childCollider.GetComponent<Rigidbody2D> ();

                                Vector3 childCenter = childCollider.bounds.center;
                                childCollider.enabled = false;

                                Vector2 childDirection = (childCenter - collisionPoint).normalized;
                                // Pieces are pushed away from the cut point, with more force than
                                // in the simple mode.
                                childRigidbody.AddForce (childDirection * 500.0f);
                            }
                        }
                        StartCoroutine (FadeOutSlices (hits));
                    }
                }

            }
        }

        /// <summary>
        /// Fades every piece from opaque white to fully transparent over about one second, because
        /// each frame moves the blend value by that frame's deltaTime. The pieces stay in the scene
        /// afterwards.
        /// </summary>
        IEnumerator FadeOutSlices (List<SpriteSlicer2DSliceInfo> slicedObjects) {

            //Cache our materials
            List<Material> slicedMaterials = new List<Material> ();

            for (int i = 0; i < slicedObjects.Count; i++) {
                for (int j = 0; j < slicedObjects [i].ChildObjects.Count; j++) {

                    GameObject slicedObject = slicedObjects [i].ChildObjects [j];
                    Renderer slicedRenderer = slicedObject.GetComponent<Renderer> ();

                    // Renderer.material gives this renderer its own material instance, so changing
                    // its colour does not affect other objects that share the material.
                    Material mat = slicedRenderer.material;
                    slicedMaterials.Add (mat);
                }
            }

            Color fullWhite = Color.white;
            Color transparent = new Color (1, 1, 1, 0);

            float lerpValue = 0.0f;

            while (lerpValue < 1.0f) {

                lerpValue = Mathf.MoveTowards (lerpValue, 1.0f, Time.deltaTime);

                for (int i = 0; i < slicedMaterials.Count; i++) {
                    slicedMaterials [i].SetColor ("_Color", Color.Lerp (fullWhite, transparent, lerpValue));
                }

                yield return null;
            }
        }

        /// <summary>
        /// Unregisters the view from the first context, if one exists, when the object is
        /// destroyed.
        /// </summary>
        protected override void OnDestroy () {
            base.OnDestroy ();
            if (Context.firstContext != null) {
                Context.firstContext.RemoveView (this);
            }
        }
    }
}
