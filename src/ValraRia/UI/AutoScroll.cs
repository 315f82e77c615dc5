/*
 * Scrolls a ScrollRect on its own. Once at least tick seconds have built up, it moves the
 * normalized position one step and wraps it within modulus.
 */
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Utilities;

namespace ValraRia.UI
{
    public class AutoScroll : MonoBehaviour
    {
        public ScrollRect scrollRect;

        public         Vector2 scrollSpeed;

        [Range(0f, 2f)]
        public float    tick;
        private float accumulation;

        public Vector2 modulus = Vector3.one;

        private void Update()
        {
            if(scrollRect == null) return;
            if(scrollRect.content == null) return;

            accumulation += Time.deltaTime;

            if(accumulation < tick) return;

            // Scales the step by all the time built up, so the average speed does not depend on
            // tick. For example, speed (0.2, 0) with tick 0.5 moves x by about 0.1 per step.
            var speed = scrollSpeed * accumulation;
            var normalizedPosition = scrollRect.normalizedPosition + modulus * 0.5f;
            accumulation = 0;

            if (!scrollRect.horizontal) speed.x = 0f;
            if (!scrollRect.vertical) speed.y   = 0;

            scrollRect.normalizedPosition = (normalizedPosition + speed).Modulus(modulus) - modulus * 0.5f;
        }
    }
}
