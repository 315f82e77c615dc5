namespace RouletteGame.view
{
	using strange.extensions.mediation.impl;
	using UnityEngine;
	using UnityEngine.UI;

	/// Unity component for the text that shows the user's multiplier
	public class MultiplierCounterRouletteGameView : View
	{
		private Text MultiplierCounter;
		public TextChangeAnimation TextChangeAnimation;
		protected void Awake()
		{
			// TextChangeAnimation is not fetched here and must be assigned in the inspector.
			MultiplierCounter = GetComponent<Text>();
		}

		public string Text
		{
			set
			{
				if (MultiplierCounter != null)
					MultiplierCounter.text = value;
			}
		}
	}
}
