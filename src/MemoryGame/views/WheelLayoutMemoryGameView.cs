using UnityEngine;

namespace MemoryGame.views
{
    /// <summary>
    /// this class' GameObject must be a rect transform
    /// </summary>
    public class WheelLayoutMemoryGameView : CardLayoutGroup
    {
        private float chord2Radius;
        private float chord;
        private float angle;
        private float offset;
        public float startOffset = 100;
        public Vector2 cardSpread = new Vector2(60,60);
        public float DegreesPerSecond = 10;

        void Awake ()
        {
        }

        public override void AddCard(RectTransform card)
        {
            base.AddCard(card);
            if (transform.childCount < 2)
            {
                angle = 0;
                return;
            }

            // Cards are spread evenly around the circle. With 6 children each card sits 60 degrees
            // from the next.
            angle = 360f / transform.childCount;
        }

        void Update ()
        {
            // A single card gives angle 0, and Sin(0) would make chord2Radius infinite, so at
            // least two cards are needed before positioning.
            if (transform.childCount < 2)
                return;

            // The chord is the diagonal of one card plus its spread. It is recomputed every frame,
            // so changes to cardSize or cardSpread take effect right away.
            chord = Utilities.Hypotenuse(cardSize + cardSpread);
            // For a chord c that subtends angle a, the radius is c / (2 sin(a/2)). Here the full
            // step angle is the subtended angle, which gives chord2Radius = 1 / (2 sin(angle/2)).
            chord2Radius = 1/ (2f * Mathf.Sin(angle * 0.5f * Mathf.Deg2Rad));
            for (int i = 0; i < transform.childCount; i++)
            {
                var item = transform.GetChild(i) as RectTransform;
                // Each card is rotated from straight up by its slot angle, minus the elapsed spin,
                // and pushed out by the radius plus startOffset. This makes the whole wheel turn
                // at DegreesPerSecond.
                item.localPosition = Quaternion.Euler(0, 0, angle * i - DegreesPerSecond*Time.time) * Vector3.up * ( chord * chord2Radius+startOffset);
            }
        }
    }
}
