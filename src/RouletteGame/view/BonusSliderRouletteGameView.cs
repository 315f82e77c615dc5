/*
 * Animates a bonus bar by moving an Image's fillAmount toward a target at a steady rate. Fill
 * cancels any running animation before starting a new one, so only one coroutine drives the bar at
 * a time. The sprite properties pass straight through to the background, bar and foreground
 * images.
 */
namespace RouletteGame.view
{
	using strange.extensions.mediation.impl;
	using UnityEngine;
	using UnityEngine.UI;

	using System.Collections;

	/// The bonus bar shown in the roulette mini game
	[RequireComponent(typeof(Slider))]
	public class BonusSliderRouletteGameView : View
	{
		/// <summary>
		/// Despite the field's name, this is an Image whose fillAmount is the bar's value, read and
		/// changed by the properties and the coroutine.
		/// </summary>
		[Tooltip("reference to the slider"), SerializeField] Image Slider = null;
		[Tooltip("reference to the background image. that will show under the bar"), SerializeField] Image Background = null;
		[Tooltip("the image for the fill bar itself, reccomend using a sliced image with borders and a center solid fill"), SerializeField] Image Bar = null;
		[Tooltip("the image that can be overlayed ontop of the slider"), SerializeField] Image Foreground = null;

		private Coroutine _handle;

		public Sprite SliderBackground
		{
			get { return Background.sprite; }
			set { Background.sprite = value; }
		}

		public Sprite SliderBar
		{
			get { return Bar.sprite; }
			set { Bar.sprite = value; }
		}

		public Sprite SliderForeground
		{
			get { return Foreground.sprite; }
			set { Foreground.sprite = value; }
		}

		public float FillAmount
		{
			get { return Slider.fillAmount; }
			// Setting a new value animates toward it with bounds 0 and 1, so the bar moves at one
			// full length per second rather than jumping.
			set
			{
				if (Slider.fillAmount != value)
				{
					Fill(value, 0, 1);
				}
			}
		}
		public float MaxFill
		{
			get { return 1.0f; }
			set
			{
				if (Slider.fillAmount != value)
				{
					Fill(Slider.fillAmount, 0, value);
				}
			}
		}

		/// <summary>
		/// Stopping the old coroutine first keeps two animations from pulling the fill toward
		/// different targets.
		/// </summary>
		public void Fill(float target, float minTarget, float maxTarget)
		{
			if (_handle != null)
			{
				StopCoroutine(_handle);
			}

			_handle = StartCoroutine(FillToTarget(target, minTarget, maxTarget));
		}

		private IEnumerator FillToTarget(float target, float minTarget, float maxTarget)
		{
			// The fill moves by the width of the bounds each second. With bounds 0 and 1, going
			// from 0.2 to 0.8 takes 0.6 seconds.
			float delta = Mathf.Abs(maxTarget - minTarget);
			while (Slider.fillAmount != target)
			{
				Slider.fillAmount = Mathf.MoveTowards(Slider.fillAmount, target, delta * Time.deltaTime);
				yield return null;
			}
		}
	}
}
