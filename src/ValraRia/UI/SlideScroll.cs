/*
 * Animates a ScrollRect so that a chosen child of its content comes into place, working in
 * normalized scroll positions. Public calls pick an index (next, previous, a given one, or 0 on
 * Reset) and restart a single coroutine through handle, so a new request cancels one in progress.
 * The coroutine checks the index, stores it, eases from the current position to the target over
 * scrollDuration using Interpelation, and fires begin, update and end events with the normalized
 * position. With wrap, the index cycles and the target may be moved by one whole unit to take the
 * shorter way.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using ValraRia.API;
using ValraRia.Events;
using ValraRia.Utilities;

namespace ValraRia.UI
{
    public class SlideScroll : MonoBehaviour
    {
        public ScrollRect scrollRect;
        public bool wrap;
        public InterpelationType interpelationMode = InterpelationType.Sine;
        public AnimationCurve curve;
        public float scrollDuration = 0.35f;

        public Vector2Event OnScrollBegin = new Vector2Event();
        public Vector2Event OnScrollUpdate = new Vector2Event();
        public Vector2Event OnScrollEnd = new Vector2Event();

        /// <summary>
        /// The last index accepted by a coroutine. It is set only after the bounds check, so next
        /// and previous step from the child most recently scrolled to.
        /// </summary>
        private int index;
        private Coroutine handle;

        private RectTransform Content { get { return scrollRect == null ? null : scrollRect.content; } }
        private int ChildCount { get { return Content == null ? 0 : Content.childCount; } }

        /// <summary>
        /// Jumps to child 0 with no animation and no events. Like every request here, nothing
        /// starts if the component is disabled or its object is inactive.
        /// </summary>
        public void Reset()
        {
            this.RestartCoroutine(SnapThread(0), ref handle);
        }

        public void ScrollToNextChild()
        {
            // Without wrap and with no children, Min gives -1, which the coroutine rejects.
            int newIndex = wrap ? Mathw.Modulus(index + 1, ChildCount) : Mathf.Min(index + 1, ChildCount - 1);
            ScrollToElementIndex(newIndex);
        }
        public void ScrollToPreviousChild()
        {
            int newIndex = wrap ? Mathw.Modulus(index - 1, ChildCount) : Mathf.Max(index - 1, 0);
            ScrollToElementIndex(newIndex);
        }
        public void ScrollToElementIndex(int childIndex)
        {
            this.RestartCoroutine(SlideScrollThread(childIndex), ref handle);
        }

        /// <summary>
        /// Subtracts viewport size times pivot from the child's anchoredPosition, then divides by
        /// content size minus viewport size; an axis with zero range gives 0. Example: content 1000
        /// wide, viewport 200 with pivot 0.5 gives offset 100 and range 800, so a child at x 500
        /// maps to 0.5. A missing child or one outside the content returns the current position, so
        /// the scroll stays put.
        /// </summary>
        private Vector2 GetChildNormalizedPosition(RectTransform child)
        {
            if (Content == null) return Vector2.zero;
            if (child == null) return scrollRect.normalizedPosition;
            if (!child.IsChildOf(Content)) return scrollRect.normalizedPosition;

            Vector2 offset = Vector2.zero;
            Vector2 size = Content.rect.size;
            if (scrollRect.viewport != null)
            {
                offset = Vector2.Scale(scrollRect.viewport.rect.size, scrollRect.viewport.pivot);
                size -= scrollRect.viewport.rect.size;
            }

            Vector2 position = child.anchoredPosition - offset;
            position.x = size.x == 0 ? 0 : position.x / size.x;
            position.y = size.y == 0 ? 0 : position.y / size.y;
            return position;
        }
        private Vector2 GetTargetPosition(int childIndex)
        {
            // Callers check childIndex against ChildCount before this is reached.
            RectTransform target = Content ? Content.GetChild(childIndex) as RectTransform : null;
            Vector2 position = GetChildNormalizedPosition(target);
            Vector2 difference = position - scrollRect.normalizedPosition;
            // When wrapping, a jump of more than half the range is turned into a move the other
            // way past the edge. From x 0.9 to a target at 0.1 the difference is -0.8, so the
            // target becomes 1.1.
            if (wrap)
            {
                if (Mathf.Abs(difference.x) > 0.5f)
                    position.x -= Mathf.Sign(difference.x);
                if (Mathf.Abs(difference.y) > 0.5f)
                    position.y -= Mathf.Sign(difference.y);
            }
            return position;
        }

        private IEnumerator SlideScrollThread(int childIndex)
        {
            yield return null;
            if (Content == null) yield break;
            // The index is checked one frame after the request, against the child count at that
            // time.
            if (childIndex < 0 || childIndex >= ChildCount) yield break;
            index = childIndex;
            float lerpValue = 0;
            Vector2 startPosition = scrollRect.normalizedPosition;
            Vector2 targetPosition = GetTargetPosition(childIndex);
            OnScrollBegin.Invoke(scrollRect.normalizedPosition);
            // A scrollDuration of zero or less skips the loop and snaps to the target. Otherwise
            // each frame advances by deltaTime / scrollDuration, so 0.35 s at 60 fps takes about
            // 21 frames.
            while (lerpValue < 1f && scrollDuration > 0)
            {
                lerpValue = Mathf.MoveTowards(lerpValue, 1f, Time.deltaTime / scrollDuration);
                float interpValue = Interpelation.Interpelate(0f, 1f, lerpValue, interpelationMode, curve);
                // LerpUnclamped lets eased values outside 0..1, and wrapped targets beyond the
                // edge, pass through as they are.
                scrollRect.normalizedPosition = Vector2.LerpUnclamped(startPosition, targetPosition, interpValue);
                OnScrollUpdate.Invoke(scrollRect.normalizedPosition);
                yield return null;
            }
            // The final assignment lands exactly on the target, whatever easing value the last
            // frame produced.
            scrollRect.normalizedPosition = targetPosition;
            OnScrollEnd.Invoke(scrollRect.normalizedPosition);
            yield break;
        }
        private IEnumerator SnapThread(int childIndex)
        {
            yield return null;
            if (Content == null) yield break;
            if (childIndex < 0 || childIndex >= ChildCount) yield break;
            index = childIndex;
            scrollRect.normalizedPosition = GetTargetPosition(childIndex);
            yield break;
        }
    }
}
