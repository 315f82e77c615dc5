/*
 * Lays out child cards in a horizontal row shifted left by half the row length, and every frame
 * moves each card up and down along a sine wave, with neighbouring cards offset in phase.
 */
using UnityEngine;

namespace MemoryGame.views
{
    /// <summary>
    /// this class' GameObject must be a rect transform
    /// </summary>
    public class WaveLayoutMemoryGameView : CardLayoutGroup
    {
        public Vector2 cardSpread = new Vector2(60, 60);
        public float wavesPerSecond = 10;
        public float amplitude = 100;
        public float waveLength = 1;

        public override void AddCard(RectTransform card)
        {
            base.AddCard(card);
            if (transform.childCount < 1)
                return;
        }

        public override void ClearCards()
        {
            base.ClearCards();
        }

        private void Update()
        {
            if (transform.childCount < 1)
                return;

            // halfWidth holds the full row length and is halved where it is used. For example, 3
            // cards with a spread of 60 and a card width of 40 give 300, so the x positions are
            // -150, -50 and 50.
            var halfWidth = transform.childCount * (cardSpread.x + cardSize.x);
            for (int i = 0; i < transform.childCount; i++)
            {
                var item = transform.GetChild(i) as RectTransform;

                // Each card's y is sin((time × wavesPerSecond + index) × waveLength) × amplitude,
                // so each step in index shifts the phase by waveLength radians.
                item.localPosition = new Vector3((i * (cardSpread.x + cardSize.x)) - halfWidth * .5f,
                                              Mathf.Sin((Time.time * wavesPerSecond + i) * waveLength) * amplitude,
                                              0);
            }
        }
    }
}
