/*
 * Shows a whole-number score one digit per Text, ones place first, with separate Text slots for
 * thousands commas. Setting TargetValue starts a coroutine that eases CurrentValue toward it over
 * duration, and each CurrentValue assignment redraws every slot.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.API;
using ValraRia.Utilities;

namespace ValraRia.UI
{
    /// <summary>
    /// Simple score counter
    /// </summary>
    public class CachedCounter : MonoBehaviour
    {
        public Text[] textDigits;
        public Text[] CommaPlaces;

        Coroutine handle;

        float currentValue_;
        float targetValue_;

        public float                 duration = 0.5f;
        public InterpelationType     mode     = InterpelationType.Sine;

        /// <summary>
        /// Indexes 0 to 9 are the digits, 10 is the comma and 11 is blank, so redrawing reuses
        /// these strings instead of formatting new ones.
        /// </summary>
        private static readonly string[] cachedDigits = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", ",", String.Empty };
        public float CurrentValue
        {
            get => currentValue_;

            set
            {
                currentValue_ = value;

                int value_    = Mathf.FloorToInt(currentValue_);

                for (var i = 0; i < CommaPlaces.Length; i++)
                {
                    // Comma slot i shows only once the value reaches 1000 to the power i+1: slot 0
                    // from 1,000 and slot 1 from 1,000,000.
                    CommaPlaces[i].text = value_ >= Mathf.Pow(1000f, i + 1) ? cachedDigits[10] : cachedDigits[11];
                }
                
                for (var i = 0; i < textDigits.Length; i++)
                {
                    if (value_ <= 0)
                    {
                        textDigits[i].text = cachedDigits[i == 0 ? 0 : 11];
                        continue;
                    }

                    // Takes one place per pass. For 1234, pass 0 takes 4, pass 1 takes 30 and
                    // shows 3, pass 2 shows 2 and pass 3 shows 1, leaving 0, so every higher slot
                    // is blank and only slot 0 ever shows a lone 0.
                    int placeValue = (int) (value_ % Mathf.Pow(10f, i + 1));
                    value_ -= placeValue;
                    placeValue = (int) (placeValue / Mathf.Pow(10f, i));
                    textDigits[i].text = cachedDigits[placeValue];
                }
            }
        }

        public float TargetValue
        {
            get => targetValue_;

            set
            {
                targetValue_ = value;
                
                if (Mathf.Approximately(targetValue_, CurrentValue)) return;
                
                this.RestartCoroutine(AnimateScoreThread(), ref handle);
            }
        }

        #region – Unity Functions –

        private void OnEnable()
        {
            if (targetValue_ != currentValue_)
                this.RestartCoroutine(AnimateScoreThread(), ref handle);
        }

        #endregion

        #region – Public Functions –

        /// <summary>
        /// CurrentValue is assigned first, so the TargetValue setter finds the two equal and starts
        /// no animation. Unity also calls Reset in the editor when the component is added or reset.
        /// </summary>
        public void Reset() { TargetValue = CurrentValue = 0f; }

        #endregion

        #region – Animation Functions –

        IEnumerator AnimateScoreThread()
        {
            var lerp = 0f;

            while (lerp < 1f && duration > 0f)
            {
                lerp         = Mathf.MoveTowards(lerp, 1f, Time.deltaTime      / duration);
                // Eases from the value left by the previous frame rather than from a fixed start,
                // so each frame covers lerp's share of the gap that remains.
                CurrentValue = Interpelation.Interpelate(currentValue_, targetValue_, lerp, mode, null);
                yield return null;
            }

            //last frame
            CurrentValue = TargetValue;
            this.TryStopCoroutine(ref handle);
        }
        #endregion
    }
}
