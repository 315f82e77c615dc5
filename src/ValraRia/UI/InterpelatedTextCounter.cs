/*
 * Animates a displayed number from its current value to a target over duration. It writes the
 * number to a TextMesh Pro text through a reused char array, or otherwise to a UI Text using
 * ToString(textFormat). SetTargetValue starts or restarts the animation, SetCurrentValue jumps
 * straight to a value, and OnEnable resumes animating if the stored values differ.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using ValraRia.API;
using ValraRia.Events;
using ValraRia.Utilities;

namespace ValraRia.UI
{
    /// <summary>
    /// Simple counter target
    /// </summary>
    public class InterpelatedTextCounter : MonoBehaviour
    {
        public  AnimationCurve  interpelationCurve;
        public  Text            text;
        public TMPro.TMP_Text textMesh;
        
        private char[] lastArray, chararray;

        Coroutine handle;
        
        [SerializeField] private double m_targetValue;
        [SerializeField] private double m_currentValue;

        public float duration = 0.5f;
        public InterpelationType mode = InterpelationType.Sine;

        /// <summary>
        /// Standard .NET numeric format. N0 adds group separators and no decimals, so 1234.6 shows
        /// as 1,235 in a culture that groups with commas.
        /// </summary>
        [Tooltip("Refer to Microsoft's Standard Number String Format")]
        public string textFormat    = "N0";
        /// <summary>
        /// Set when the formatted chars may have changed and cleared after the text mesh is
        /// redrawn. It starts true so the first SetText draws.
        /// </summary>
        private bool  isDirty = true;

        public ActionEvent OnBeginAnimateValue  = new();
        public ActionEvent OnUpdateAnimateValue = new();
        public ActionEvent OnEndAnimateValue    = new();

        #region – Properties –

        public double CurrentValue
        {
            get => m_currentValue;

            private set
            {
                m_currentValue = value;

                if(textMesh)
                    SetText(m_currentValue);

                else if (text)
                    text.text = m_currentValue.ToString(textFormat);
            }
        }

        #endregion
        
        #region – Unity Functions –

        void OnEnable()
        {
            var difference = Math.Abs(m_targetValue - m_currentValue);
            
            if(difference > Double.Epsilon) 
                this.RestartCoroutine(InterpelateRoutine(), ref handle);
        }

        /// <summary>
        /// Keeps the text matching the serialized current value while it is edited in the
        /// inspector.
        /// </summary>
        void OnValidate() { SetText(m_currentValue); }

        #endregion

        #region – Public Functions –
        
        public void Reset()
        {
            // Unity also calls Reset in the editor when the component is added or reset. Assigning
            // CurrentValue through its setter redraws the text as zero.
            m_targetValue = 0f;
            CurrentValue  = 0f;
        }

        public void SetText(double value)
        {
            if(!textMesh) return;
            
            isDirty |= StandardNumberFormatProvider.ToDistinctCharArray(value, textFormat, ref chararray);
            ReDrawIfDirty();
        }

        public void SetTargetValue(double targetValue)
        {
            m_targetValue = targetValue;
            
            // While inactive, only the target is stored; OnEnable later sees the difference and
            // starts the animation.
            if(!isActiveAndEnabled) return;

            var difference = Math.Abs(m_targetValue - m_currentValue);
            
            if(difference > Double.Epsilon) 
                this.RestartCoroutine(InterpelateRoutine(), ref handle);

            else
            {
                // A target within Double.Epsilon of the current value is applied at once, and any
                // running animation is stopped.
                CurrentValue  = targetValue;
                this.TryStopCoroutine(ref handle);
            }
        }
        
        public void SetTargetValue(double targetValue, string format)
        {
            textFormat = format;
            SetTargetValue(targetValue);
        }

        public void SetCurrentValue(double value)
        {
            this.TryStopCoroutine(ref handle);
            // Makes target and current equal, so a later OnEnable starts nothing.
            CurrentValue = m_targetValue = value;
        }

        public void SetCurrentValue(double value, string format)
        {
            textFormat = format;
            SetCurrentValue(value);
        }
        #endregion

        #region – Animation Functions –
        IEnumerator InterpelateRoutine()
        {
            var lerp      = 0f;
            // The start value is captured once, while the target is read every frame. With
            // duration zero or less the loop is skipped, and the value jumps to the target between
            // the begin and end events.
            var startingValue = m_currentValue;
            
            OnBeginAnimateValue.Invoke();
            while (lerp < 1f && duration > 0f)
            {
                lerp         = Mathf.MoveTowards(lerp, 1f, Time.deltaTime / duration);
                CurrentValue = ValraRia.Utilities.Interpelation.InterpelateDouble(startingValue, m_targetValue, lerp, mode, interpelationCurve);

                OnUpdateAnimateValue.Invoke();
                yield return null;
            }
            
            CurrentValue  = m_targetValue;
            OnEndAnimateValue.Invoke();
        }
        #endregion

        #region – Rendering Functions –

        private void ReDrawIfDirty()
        {
            isDirty |= lastArray == null || !lastArray.Equals(chararray);
            
            if (!isDirty) return;

            // lastArray keeps a copy of the drawn chars and is reallocated only when the length
            // changes.
            var length = chararray.Length;

            //resize array if needed
            if (lastArray == null || lastArray.Length != length)
                lastArray = new char[length];

            //set last array
            for (var i = 0; i < length; i++)
                lastArray[i] = chararray[i];
            
            textMesh.SetCharArray(chararray);
            textMesh.SetVerticesDirty();
            
            isDirty = false;
        }

        #endregion

    }
}
