/*
 * Counts slashes that come within a time window of each other. Each ApplyCombo adds to the count
 * and the point total and restarts the countdown. When the countdown runs out, Update raises
 * OnComboComplete(count, points) and resets both.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using ValraRia.Utilities;

namespace NinjaGame.view
{
	using Object = UnityEngine.Object;

	public class ComboTrackerNinjaGameView : View
	{
		public ValraRia.UI.InterpelatedTextCounter UI_Text;
		float timer = 0;
		public int CurrentCombo { get; set; }
		int fruitSlashed = 0;
		public float ComboWindow { get; set; }
		int PointsTally = 0;
		protected void Awake()
		{
			if (!this.GetComponent<ValraRia.UI.InterpelatedTextCounter>(ref UI_Text))
				Debug.LogWarning("Unable to find UI_Text!");
			UI_Text.SetCurrentValue(0);
		}
		public void ApplyCombo(int pointValue, float comboWindow)
		{
			fruitSlashed++;
			PointsTally += (pointValue);
			// The window is restarted from the argument. Example: window 0.5, three slashes 0.3 s
			// apart worth 10 each, fires (3, 30) about 0.5 s after the last slash.
			timer = comboWindow;
			UI_Text.SetTargetValue(fruitSlashed);
		}
		void Update()
		{
			if (timer <= 0)
			{
				if (fruitSlashed > 0)
				{
					OnComboComplete.Invoke(fruitSlashed, PointsTally);
					fruitSlashed = 0;
					PointsTally = 0;
					UI_Text.SetCurrentValue(0);
					return;
				}

			}
			else
			{
				timer -= Time.deltaTime;
			}
		}
		/// <summary>
		/// A concrete subclass of the generic UnityEvent so it can be serialized.
		/// </summary>
		public class Delegator : UnityEvent<int, int>
		{

		}
		[HideInInspector]
		public Delegator OnComboComplete = new Delegator();
		/// <summary>
		/// DO NOT REMOVE OR RENAME THIS METHOD.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();

			//StrangeIOC context when injected
			if (strange.extensions.context.impl.Context.firstContext != null) {
				strange.extensions.context.impl.Context.firstContext.RemoveView (this);
				return;
			}
		}
	}
}
