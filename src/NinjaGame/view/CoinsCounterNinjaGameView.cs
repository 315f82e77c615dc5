/*
 * Shows a coin total through an attached text counter. It is reset to 0 at Awake, and SetPoints
 * either sets the value immediately or sets a target value on the counter.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using ValraRia.Utilities;

namespace NinjaGame.view
{
	using Object = UnityEngine.Object;

	public class CoinsCounterNinjaGameView : View
	{
		public ValraRia.UI.InterpelatedTextCounter UI_Text;
		protected void Awake()
		{
			if (!this.GetComponent<ValraRia.UI.InterpelatedTextCounter>(ref UI_Text))
				Debug.LogWarning("Unable to find UI_Text!");
			SetPoints(0, true);
		}

		public void SetPoints(int points, bool instantly = false)
		{
			// The UnityEngine.Object bool test also treats a missing or destroyed counter as
			// absent.
			if (!UI_Text)
				return;
			if (instantly)
				UI_Text.SetCurrentValue(points);
			else
				UI_Text.SetTargetValue(points);
		}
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
