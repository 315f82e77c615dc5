/*
 * Drives the wheel's pick as a UI view. Orient turns the pick's parent to where it rests on the
 * wheel. Wiggle runs a two-phase coroutine on the pick itself: it swings 50 degrees to one side of
 * its home angle, then springs back with a damped oscillation. A new Wiggle cancels any swing
 * still running.
 */
namespace RouletteGame.view
{
	using System.Collections;

	using RouletteGame.model;
	using strange.extensions.mediation.impl;

	using UnityEngine;

	///This is the pick view.
	public class PickerRouletteGameView : View
	{
		private Coroutine handle;
		/// <summary>
		/// These defaults equal the settings' PickHomeRotation, PickOscillationSpeed and
		/// PickResetSpeed defaults. This view reads only its own fields.
		/// </summary>
		public float homeRotation = 270;
		public float oscillationSpeed = 720;
		public float resetSpeed = 5;

		/// <summary>
		/// Rotating the parent rather than the pick keeps the pick's local home angle separate from
		/// where the pick sits on the wheel.
		/// </summary>
		public void Orient(float angle)
		{
			//set the starting orientation of the pick on the wheel
			transform.parent.localRotation = Quaternion.Euler(0, 0, angle);
		}

		public void Wiggle(float speed)
		{
			if (handle != null)
			{
				StopCoroutine(handle);
			}

			handle = StartCoroutine(wigglePicker(speed));
		}

		private float currentAngle
		{
			get
			{
				return transform.localRotation.eulerAngles.z;
			}
			set
			{
				Quaternion rotation = transform.localRotation;
				rotation.eulerAngles = new Vector3(0, 0, value);
				transform.localRotation = rotation;
			}
		}

		private IEnumerator wigglePicker(float speed)
		{
			// The sign of speed picks the side of the swing. A negative speed swings to home minus
			// 50 degrees, and a positive or zero speed to home plus 50.
			float spread = (speed < 0) ? -50 : 50;
			float targetRotation = this.homeRotation + spread;

			float lerp = 0;
			while (lerp < 1f)
			{
				// Progress moves at half the absolute speed per second. With a speed of 4 it moves
				// 2 per second, so the swing out takes 0.5 seconds.
				lerp = Mathf.MoveTowards(lerp, 1, Mathf.Abs(speed) * 0.5f * Time.deltaTime);
				currentAngle = Mathf.LerpAngle(homeRotation, targetRotation, lerp);
				yield return null;
			}

			lerp = 0;
			while (lerp < 1f)
			{
				lerp = Mathf.MoveTowards(lerp, 1, resetSpeed * Time.deltaTime);
				// The cosine term oscillates while LerpAngle pulls it toward 0. At progress 1 the
				// product is 0, so the pick ends exactly on homeRotation.
				currentAngle = homeRotation + spread * Mathf.LerpAngle(Mathf.Cos(lerp * oscillationSpeed), 0, lerp);
				yield return null;
			}
		}
	}
}
