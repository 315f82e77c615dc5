/*
 * Gives the spin button a view that raises OnButtonPressed when SpinWheel is called, and exposes
 * the button's interactable flag. The Button is looked up in Awake, so ButtonActive works only
 * after Awake has run.
 */
using UnityEngine.Events;

namespace RouletteGame.view
{
	using strange.extensions.mediation.impl;
	using UnityEngine;
	using UnityEngine.UI;

	using RouletteGame.model;
	using RouletteGame.signal;

	/// The button that spins the wheel.
	public class SpinButtonRouletteGameView : View
	{
		private Button button;
		public ButtonPulseAnimation ButtonPulseAnimation;
		public UnityEvent OnButtonPressed = new UnityEvent();

		public bool ButtonActive
		{
			get
			{ 
				return button.interactable;
			}
			set
			{
				button.interactable = value;
			}
		}

		protected void Awake()
		{
			button = GetComponent<Button>();
		}
		public void SpinWheel()
		{
			OnButtonPressed.Invoke();
		}
	}
}
