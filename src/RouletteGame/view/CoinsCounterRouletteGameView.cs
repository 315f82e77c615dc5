namespace RouletteGame.view
{
	using strange.extensions.mediation.impl;
	using UnityEngine;
	using UnityEngine.UI;

	/// Unity component for the text that shows how many coins the user has
	public class CoinsCounterRouletteGameView : View
	{
		private Text CoinCounter;
		public TextChangeAnimation TextChangeAnimation;
		protected void Awake()
		{
			CoinCounter = GetComponent<Text>();
			// Only this counter fetches its TextChangeAnimation at Awake, replacing any inspector
			// assignment.
			TextChangeAnimation = GetComponent<TextChangeAnimation>();
		}

		public string Text
		{
			set
			{
				// A missing Text component makes updates silent rather than throwing.
				if(CoinCounter != null)
					CoinCounter.text = value;
			}
		}
	}
}
