/*
 * Builds a wheel of wedge views from model data, spins it with a decaying speed and reports which
 * wedge lies under the picker. MakeWheel clears old children, optionally randomizes rotation and
 * order, and instantiates one wedge per model with a nonzero size. UpdateWedges then turns the
 * flexible sizes into width fractions and consecutive angle offsets. GetCurrentWedge finds the
 * wedge whose angular span contains the picker direction. SpinningWheel raises OnHitPeg whenever
 * that wedge changes and OnLandedWedge after the final scale animation.
 */
#region using

using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using RouletteGame.model;
using strange.extensions.mediation.impl;

#endregion

namespace RouletteGame.view {
    /// <summary>
    /// The view for the spinning container of the wedges and the peg, also detects the landed on wedges
    /// </summary>
    public class WheelRouletteGameView : View {

        #region Public Member Variables

        /// <summary>
        /// The wedge prefab reference to the wedge to instantiate as children
        /// </summary>
        [Header("Construction properties")]
        [Tooltip("The wedge prefab reference to the wedge to instantiate as children")]
        public GameObject wedgePrefab;

        /// <summary>
        /// The reference to the main game window that holds this entire minigame
        /// </summary>
        [Tooltip("The reference to the main game window that holds this entire minigame")]
        public GameObject RouletteGameWindow;

        [Header("Spinning properties")]

        /// <summary>
        /// The reference to picker. Its transform is needed to check which wedge is landed on")
        /// </summary>
        [Tooltip("The reference to picker. Its transform is needed to check which wedge is landed on")]
        public Transform Picker;

        /// <summary>
        /// Non-null while a spin runs, so Spin refuses to start a second one; it is cleared at the
        /// end of SpinningWheel or by StopSpin.
        /// </summary>
        private Coroutine _handle;

        public class Delegator<T> : UnityEvent<T> { }
        /// <summary>
        /// Raised with the landed wedge's model once the spin and its scale animation have
        /// finished.
        /// </summary>
        public Delegator<WedgeRouletteGameModel> OnLandedWedge = new Delegator<WedgeRouletteGameModel>();
        /// <summary>
        /// Raised with the current degrees per second each time the wedge under the picker changes
        /// during a spin.
        /// </summary>
        public Delegator<float> OnHitPeg = new Delegator<float>();

        #endregion

        #region Private Member Variables

        /// <summary>
        /// The cached reference for wedge scripts
        /// </summary>
        private List<WedgeRouletteGameView> _wedgeScripts = new List<WedgeRouletteGameView>();

        /// <summary>
        /// The cached reference to the currently active wedge
        /// </summary>
        private WedgeRouletteGameView current;

        /// <summary>
        /// Seconds left in the current spin.
        /// </summary>
        public float timer;

        #endregion

        #region Public Methods

        /// <summary>
        /// Generate the wheel based on the data provided
        /// </summary>
        public void MakeWheel(WedgeRouletteGameModel[] wedges, float MinStartingRotation = 0, float MaxStartingRotation = 360f, bool randomize = true) {

            transform.rotation = (randomize) ? Quaternion.Euler(Vector3.forward * Random.Range(MinStartingRotation, MaxStartingRotation)) : Quaternion.identity;

            for (int i = transform.childCount - 1; i >= 0; i--) {
                GameObject.Destroy(transform.GetChild(i).gameObject);
            }

            if (randomize) {
                Utilities.ArrayShuffle<WedgeRouletteGameModel>(ref wedges);
            }

            _wedgeScripts.Clear();

            for (int k = 0; k < wedges.Length; k++) {
                // Zero-size wedges are left out. Any other size below 1, negatives included, is
                // raised to 1, so 0.5 counts as 1.
                if (wedges[k].WedgeFlexibleSize == 0) { continue; }
                wedges[k].WedgeFlexibleSize = Mathf.Max(wedges[k].WedgeFlexibleSize, 1);
                // Deactivating the prefab makes each clone start inactive, so it only becomes
                // active after its properties are assigned.
                wedgePrefab.SetActive(false);

                GameObject wedge = GameObject.Instantiate(wedgePrefab);

                wedge.transform.SetParent(transform, false);
                WedgeRouletteGameView wedgeScript = wedge.GetComponent<WedgeRouletteGameView>();

                wedgeScript.WedgeProperties = wedges[k];

                _wedgeScripts.Add(wedgeScript);

                wedge.SetActive(true);
            }

            UpdateWedges();
        }

        public void UpdateWedges() {
            WedgeRouletteGameModel properties;

            float sumOfDefinedWegdes = 0;
            float offset = 0;

            for (int i = 0; i < _wedgeScripts.Count; i++) {
                sumOfDefinedWegdes += _wedgeScripts[i].WedgeProperties.WedgeFlexibleSize;
            }

            float sumInverse = 1f / sumOfDefinedWegdes;

            for (int i = 0; i < _wedgeScripts.Count; i++) {
                properties = _wedgeScripts[i].WedgeProperties;
                // Each width is its share of the total size. Sizes 1, 1, 2 give a sum of 4, widths
                // 0.25, 0.25 and 0.5, and offsets 0, -90 and -180 degrees.
                properties.Width = properties.WedgeFlexibleSize * sumInverse;
                properties.DegreesOffset = offset;

                // Assigning back runs the WedgeProperties setter again, redrawing the wedge with
                // its final width and offset.
                _wedgeScripts[i].WedgeProperties = properties;
                offset = (offset - properties.Width * 360) % 360;
            }

            // Seeds current so the first wedge change during a spin is measured against the
            // resting position.
            current = GetCurrentWedge();
        }

        WedgeRouletteGameView GetCurrentWedge() {
            WedgeRouletteGameView[] wedgeScripts = GetComponentsInChildren<WedgeRouletteGameView>();

            // Only the in-plane direction from the wheel centre to the picker is compared.
            Vector3 directionToPicker = this.Picker.position - this.transform.position;
            directionToPicker.z = 0;

            directionToPicker.Normalize();

            WedgeRouletteGameView currentWedge = null;

            for (int i = 0; i < wedgeScripts.Length; i++) {
                WedgeRouletteGameView wedge = wedgeScripts[i];

                // Points to the wedge's centre: up, rotated by the wedge's rotation minus half its
                // span, since Width times 180 is half of Width times 360.
                Vector3 wedgeDirection = Quaternion.Euler(wedge.transform.rotation.eulerAngles - Vector3.forward * (wedge.WedgeProperties.Width * 180f)) * Vector3.up;
                wedgeDirection.Normalize();

                float dotValue = Vector3.Dot(wedgeDirection, directionToPicker);

                // DotThreshold is the cosine of half the wedge angle. Width 0.25 gives 45 degrees
                // and about 0.707, so a dot at or above it puts the picker inside the wedge.
                float dotThreshold = wedge.DotThreshold;

                // If several wedges match, as at a boundary, the last one checked wins; if none
                // match, the result is null.
                if (dotValue >= dotThreshold) {
                    currentWedge = wedge;
                }
            }

            return currentWedge;
        }

        /// <summary>
        /// Start the wheel spinning
        /// </summary>
        public bool Spin(float MinStartingSpinSpeed = 300, float MaxStartingSpinSpeed = 1080, float MinSpinningDuration = 5, float MaxSpinningDuration = 8) {
            // A wheel with fewer than two children is not spun, and false tells the caller nothing
            // started.
            if (this.transform.childCount < 2) { return false; }
            if (_handle != null) { return false; }

            float spinSpeed = Random.Range(MinStartingSpinSpeed, MaxStartingSpinSpeed);
            float duration = Random.Range(MinSpinningDuration, MaxSpinningDuration);
            _handle = StartCoroutine(SpinningWheel(spinSpeed, duration));

            return true;
        }

        public void StopSpin() {
            if (_handle != null) { StopCoroutine(_handle); }
            _handle = null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Actually perform the spinning of the wheel
        /// </summary>
        private IEnumerator SpinningWheel(float startingDPS, float duration) {
            float currentDPS = startingDPS;

            timer = duration;

            float lerp = 0;

            while (timer > 0) {
                timer -= Time.deltaTime;

                // The lerp falls from 1 to 0 as the timer runs down, so the speed drops linearly.
                // A speed of 600 over 5 seconds is 300 degrees per second after 2.5 seconds.
                lerp = Mathf.InverseLerp(0, duration, timer);
                currentDPS = Mathf.Lerp(0f, startingDPS, lerp);

                // Turns about negative z, the opposite direction to increasing Euler z.
                transform.Rotate(Vector3.back * currentDPS * Time.deltaTime);

                WedgeRouletteGameView testcurrent = GetCurrentWedge();

                if (this.current != testcurrent) {
                    current = testcurrent;
                    OnHitPeg.Invoke(currentDPS);
                }

                yield return null;
            }
            current.ScaleUpDownAnimation.Play();
            var oldParent = current.ScaleUpDownAnimation.transform.parent;
            current.ScaleUpDownAnimation.transform.SetParent(this.transform);
            // Moving the wedge under the wheel as its last child draws it above the other wedges
            // while it scales.
            current.ScaleUpDownAnimation.transform.SetAsLastSibling();

            // Waits for the full bump up and back before reporting the result.
            yield return new WaitForSeconds(current.ScaleUpDownAnimation.data.BumpUpDuration + current.ScaleUpDownAnimation.data.BumpBackDuration);

            OnLandedWedge.Invoke(current.WedgeProperties);
            // The parent is restored only after listeners have received the landed wedge.
            current.ScaleUpDownAnimation.transform.SetParent(oldParent);
            _handle = null;
        }

        #endregion
    }

}
