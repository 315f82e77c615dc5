namespace RouletteGame.view
{
	using strange.extensions.mediation.impl;
	using UnityEngine;
	using UnityEngine.UI;

	/// Unity component for the text that shows how many spins the user has
	public class SpinCounterRouletteGameView : View
	{
		private Text SpinCounter;
		public TextChangeAnimation TextChangeAnimation;
		protected void Awake()
		{
			// TextChangeAnimation is not fetched here and must be assigned in the inspector.
			SpinCounter = GetComponent<Text>();
		}

		public string Text
		{
			set
			{
				if (SpinCounter != null)
					SpinCounter.text = value;
			}
		}
	}
}
