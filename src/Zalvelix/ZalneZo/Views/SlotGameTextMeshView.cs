/*
 * Groups the TextMeshPro number fields of a slot game display, each of which can show a value at
 * once or animate towards it. ChangeTo restarts a coroutine for that field on the given runner, so
 * a new target replaces an animation still in progress and starts from the value shown at that
 * moment. Targets are clamped to the field's min and max and formatted with its format string.
 */
using System;
using Asset.RENNORA.FrameworkExtensions.Structures;
using Core.Extensions.System.Collections;
using System.Collections;
using System.Collections.Generic;
using Zalvelix.ZalneZo.Attributes;
using ValraRia.Utilities;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Zalvelix.ZalneZo.Views
{
	public class SlotGameTextMeshView : View
	{
        [Serializable]
		public class TMP_NumberText
		{
			public TMP_Text textMesh;
			public double min;
			public double max = 10000000000;
			public float duration = 1f;
			public string format = "#,##0";

			/// <summary>
			/// Handle of the running animation, which RestartCoroutine replaces so that only one
			/// animation per field is active.
			/// </summary>
			Coroutine handle;

            double m_currentValue = 0;

            public void UpdateText()
            {
                if (!textMesh)
                    return;

                textMesh.text = m_currentValue.ToString(format);
            }

            /// <summary>
            /// IFormattable values use the field's format and others use plain ToString;
            /// m_currentValue is not changed, so the next animation starts from the last animated
            /// value.
            /// </summary>
            public void UpdateText<T>(T value)
            {
                if (!textMesh)
                    return;
                
                textMesh.text = value is IFormattable f ? f.ToString(format, null) : value.ToString();
            }

			public void ChangeTo(double value, MonoBehaviour runner)
			{
				// Without a runner there is nothing to host the coroutine, so the call does
				// nothing.
				if (!runner)
				{
                    return;
				}
                runner.RestartCoroutine(LerpToTarget(value), ref handle);
			}

		    /// <summary>
		    /// The int and float overloads convert to double and behave the same as the double
		    /// overload.
		    /// </summary>
		    public void ChangeTo(int value, MonoBehaviour runner)
		    {
		        if (!runner)
                { return; }
		        runner.RestartCoroutine(LerpToTarget(value), ref handle);
		    }

		    public void ChangeTo(float value, MonoBehaviour runner)
		    {
		        if (!runner)
		        { return; }
		        runner.RestartCoroutine(LerpToTarget(value), ref handle);
		    }

            IEnumerator LerpToTarget(double targetValue)
            {
                // Clamps the target, so with min 0 a target of -5 animates to 0.
                targetValue = Math.Max(min, targetValue);
                targetValue = Math.Min(max, targetValue);
					
                var start = m_currentValue;
                var lerp = 0f;

                // A duration at or below float.Epsilon skips the loop and snaps straight to the
                // target.
                while (lerp < 1 && duration > float.Epsilon)
                {
                    if (!textMesh)
                        yield break;
                    lerp = Mathf.MoveTowards(lerp, 1, Time.deltaTime / duration);
                    // Linear blend between start and target: with start 100, target 200 and lerp
                    // 0.25, the value is 125.
                    m_currentValue = start*(1d - lerp) + targetValue*lerp;
                    textMesh.text = m_currentValue.ToString(format);
                    yield return null;
                }
                
                if (!textMesh)
                    yield break;
                
                // Sets the exact target at the end so rounding in the blend cannot leave the value
                // slightly off.
                m_currentValue = targetValue;
                textMesh.text = m_currentValue.ToString(format);

            }

		}
		public TMP_NumberText tmp_credits;
		public TMP_NumberText tmp_lastWin;
		public TMP_NumberText tmp_line;
		public TMP_NumberText tmp_baseBet;
		public TMP_NumberText tmp_totalBet;
		public TMP_NumberText tmp_multiplier;
	}
}
