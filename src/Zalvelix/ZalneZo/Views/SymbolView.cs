/*
 * Shows one slot symbol image that scales in and out, and can spin one full turn while hiding.
 * Setting SymbolData copies its size and sprite onto the transform and the image. Show and Hide
 * start coroutines through RestartCoroutine using one shared handle field. Both drive the same
 * lerp progress from 0 (hidden) to 1 (shown), so a routine started partway continues from the
 * current scale. OnShown and OnHidden fire only when a lerp actually ran.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Attributes;
using ValraRia.Events;
using ValraRia.Utilities;
using UnityEngine.Events;
using strange.extensions.mediation.impl;

namespace Zalvelix.ZalneZo.Views
{
    public class SymbolView : View
    {

        #region Public member data

        [Obsolete("violates chaining principal, use the other public field to access what you need")]
        public GameObject symbolGO;

        public RectTransform symbolTransform;
        public Image symbolImage;
        public Button symbolButton;

        #endregion

        #region Serialized member data

        [HeaderAttribute("Show / Hide")]
        public Vector3 ShowLocalScale = Vector3.one;
        /// <summary>
        /// Only X and Y shrink to zero; Z stays at 1.
        /// </summary>
        public Vector3 HideLocalScale = new Vector3(0, 0, 1);

        [ReadOnly, SerializeField] private SymbolData m_symbolData;

        #endregion

        #region Events

        [HeaderAttribute("Events")]
        [SerializeField]
        SymbolViewEvent OnShown = new SymbolViewEvent();
        [SerializeField]
        SymbolViewEvent OnHidden = new SymbolViewEvent();

        #endregion

        #region Helper classes

        // This [Serializable] attribute lets us see ValraRiaEvent settings in the Inspector
        [Serializable]
        public class SymbolViewEvent : WoofEvent<SymbolView>
        {
        }

        #endregion

        public SymbolView()
        {
        }

        #region Public properties and methods

        public SymbolData SymbolData
        {
            get { return m_symbolData; }
            set
            {
                m_symbolData = value;
                symbolTransform.sizeDelta = m_symbolData.SpriteWidthHeight;
                symbolImage.sprite = m_symbolData.symbolSprite;
                // This makes the image the graphic that the button tints when the player interacts
                // with it.
                symbolButton.targetGraphic = symbolImage;
            }
        }

        public void AddShowListener(UnityAction<SymbolView> call)
        {
            OnShown.AddListener(call);
        }

        public void RemoveShowListener(UnityAction<SymbolView> call)
        {
            OnShown.RemoveListener(call);
        }

        public void AddHideListener(UnityAction<SymbolView> call)
        {
            OnHidden.AddListener(call);
        }

        public void RemoveHideListener(UnityAction<SymbolView> call)
        {
            OnHidden.RemoveListener(call);
        }

        public Coroutine Show(float seconds = 0)
        {
            // Show and Hide pass the same handle, so they share one coroutine slot.
            this.RestartCoroutine(ShowRoutine(seconds), ref handle);
            return handle;
        }

        public Coroutine Hide(float seconds = 0)
        {
            this.RestartCoroutine(HideRoutine(seconds), ref handle);
            return handle;
        }

        #endregion

        private Coroutine handle;

        #region Private Properties and methods

        IEnumerator ShowRoutine(float duration)
        {
            this.symbolImage.enabled = true;
            // If the symbol is already fully shown, nothing animates and OnShown does not fire;
            // only the shown scale is applied again.
            if (lerp < 1f)
            {
                yield return LerpScaleRoutine(duration, 1, false);
                OnShown.Invoke(this);
            }
            else
            {
                lerp = 1f;
                symbolTransform.localScale = ShowLocalScale;
            }
        }
        IEnumerator HideRoutine(float duration)
        {
            if (lerp > 0f)
            {
                yield return LerpScaleRoutine(duration, 0, true);
                OnHidden.Invoke(this);
            }
            else
            {
                lerp = 0;
                symbolTransform.localScale = HideLocalScale;
            }
            // This runs on both paths, so the image is disabled even when it was already hidden.
            this.symbolImage.enabled = false;
        }

        /// <summary>
        /// Progress from 0 (HideLocalScale) to 1 (ShowLocalScale). It is kept between routines.
        /// </summary>
        float lerp = 1f;
        IEnumerator LerpScaleRoutine(float duration, float target, bool spin)
        {
            var startAngle = new Vector3(0, 0, 0f);
            var endAngle = new Vector3(0f, 0f, -360f);

            // Each frame moves lerp by deltaTime/duration, so a full 0-to-1 run lasts duration
            // seconds and a partial run less; with duration 0.5, going from 0.4 to 1 takes 0.3 s.
            // A duration below float.Epsilon skips the loop and snaps straight to the target.
            while (duration >= float.Epsilon && Mathf.Abs(lerp - target) >= float.Epsilon)
            {
                lerp = Mathf.MoveTowards(lerp, target, (Time.deltaTime / duration));
                symbolTransform.localScale = Vector3.Lerp(HideLocalScale, ShowLocalScale, lerp);
                // While hiding, lerp falls from 1 to 0, so the angle runs from -360 to 0 degrees,
                // one full turn about Z.
                symbolTransform.eulerAngles = (spin == true ? Vector3.Lerp(startAngle, endAngle, lerp) : startAngle);
                yield return null;
            }

            // Snaps exactly to the target and resets rotation, which also covers the case where
            // the loop was skipped.
            lerp = target;
            symbolTransform.localScale = Vector3.Lerp(HideLocalScale, ShowLocalScale, lerp);
            symbolTransform.eulerAngles = startAngle;
        }

        #endregion
    }
}
