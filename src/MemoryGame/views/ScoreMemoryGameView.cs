/*
 * Shows the memory game's coin count and bonus streak from the settings model, and plays a change
 * animation for each text whose shown value differs from the new one.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using MemoryGame.models;

namespace MemoryGame.views
{
    public class ScoreMemoryGameView : View
    {
        [Tooltip("reference to the UI representing the Coins Text")]
        public Text CoinsText;
        public TextChangeAnimation TextChangeCoins;
        [Tooltip("reference to the UI representing the Bonus Text")]
        public Text BonusText;
        public TextChangeAnimation BonusChangeCoins;

		public MiniGameRewardsView MiniGameRewardsView;

        public void RefreshGUI(ModelMemoryGameSettings Settings)
        {
            if (CoinsText.text != Settings.CurrentCoins.ToString())
                TextChangeCoins.Play();

            if (BonusText.text != Settings.CurrentBonusStreak.ToString())
                BonusChangeCoins.Play();

            // The texts are written only after both comparisons, so each check still sees the old
            // value. For example, if "5" is shown and CurrentCoins is 6, the coin animation plays
            // once.
            CoinsText.text = Settings.CurrentCoins.ToString();
            BonusText.text = Settings.CurrentBonusStreak.ToString();
        }
    }
}
