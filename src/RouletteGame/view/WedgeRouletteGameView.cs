#region

using UnityEngine;
using UnityEngine.UI;
using RouletteGame.model;
using strange.extensions.mediation.impl;

#endregion

namespace RouletteGame.view {
    /// <summary>
    /// The prefab (a) defines the properties on the wedge slice
    /// <summary>
    [RequireComponent(typeof(Image))]
    public class WedgeRouletteGameView : View {

        #region Public Member Variables

        /// <summary>
        /// The reference to the prefab of the wedge for the wheel
        /// </summary>
        public Image Background;

        /// <summary>
        /// Reference to image that is to be inserted onto the wedge
        /// </summary>
        [SerializeField]
        Image overlay;

        /// <summary>
        /// The reference to the reward text on this prefab so it can be modified by the designer
        /// </summary>
        public Text AmountText;

        public ScaleUpDownAnimation ScaleUpDownAnimation;

        #endregion

        #region Private Member Variables

        /// <summary>
        /// The data for this wedge
        /// </summary>
        private WedgeRouletteGameModel _wedgeProperties;

        #endregion

        #region Public Properties

        public Image Overlay {
            get {
                return overlay;
            }
            set {
                overlay = value;
            }
        }

        public WedgeRouletteGameModel WedgeProperties {
            get {
                return _wedgeProperties;
            }
            set {
                _wedgeProperties = value;

                // Width is the wedge's share of the full circle, from 0 to 1, so it maps straight
                // to a radial fill amount; 0.25 fills a quarter.
                Background.fillAmount = _wedgeProperties.Width;
                Background.color = _wedgeProperties.BackgroundColor;

                Overlay.sprite = _wedgeProperties.OverlayImage;

                float inDegrees = _wedgeProperties.DegreesOffset;

                // Points at the middle of the wedge in its own rotated space: the wedge covers
                // Width*360 degrees clockwise from up, so its centre is half that, e.g. 45 degrees
                // for Width 0.25.
                Vector3 overlayTowardsDir = Quaternion.Euler(0f, 0f, -180f * _wedgeProperties.Width) * (Vector3.up);

                // The same centre direction in the parent's space, used to nudge the whole wedge
                // outward by a twentieth of OverlayOffset.
                float overlayPlacementInRad = Mathf.Deg2Rad * (_wedgeProperties.DegreesOffset + 90f - (_wedgeProperties.Width * 180f));
                Vector3 overlaywedgeDirection = new Vector3(Mathf.Cos(overlayPlacementInRad), Mathf.Sin(overlayPlacementInRad), 0f);

                this.transform.localPosition = overlaywedgeDirection * (_wedgeProperties.OverlayOffset / 20f);
                this.transform.localRotation = Quaternion.Euler(0f, 0f, inDegrees);

                Overlay.rectTransform.localRotation = Quaternion.Euler(0f, 0f, (90f - (_wedgeProperties.Width * 180f)));

                Overlay.rectTransform.localPosition = overlayTowardsDir * (_wedgeProperties.OverlayOffset);

                Overlay.rectTransform.sizeDelta = _wedgeProperties.OverlaySize;

                Overlay.transform.Rotate(Vector3.forward * _wedgeProperties.OverlayRotation);

                // Only the first action sets the label; ExtraMultiplier and zero values show no
                // number. WedgeActions must have at least one entry.
                if (_wedgeProperties.WedgeActions[0].ActionValue != 0 &&
                    _wedgeProperties.WedgeActions[0].ActionType != WedgeActionTypes.ExtraMultiplier) {
                    AmountText.text = _wedgeProperties.WedgeActions[0].ActionValue.ToString();
                } else {
                    AmountText.text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Cosine of half the wedge angle: a direction whose dot with the wedge centre is at least
        /// this lies inside the wedge. Width 0.25 gives cos(45) ≈ 0.707. Reading it also clamps the
        /// stored Width to 0..1.
        /// </summary>
        public float DotThreshold {
            get {
                _wedgeProperties.Width = Mathf.Clamp(_wedgeProperties.Width, 0, 1);
                float multipliedAngle = _wedgeProperties.Width * 180f;
                return Mathf.Cos(multipliedAngle * Mathf.Deg2Rad);
            }
        }
        #endregion
    }
}
