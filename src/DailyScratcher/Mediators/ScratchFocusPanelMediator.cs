/*
 * Moves the element that DailyScratcherService currently has selected out of its board slot and
 * into a focus area where it can be scratched, and flies the previously focused element back to
 * the slot it came from. Each selection change starts one flight coroutine for the outgoing
 * element and one for the incoming element, restarts a four-second auto-select countdown, and
 * fades the backdrop. A coverage report at or above the threshold, a click on the panel, or the
 * countdown running out all end in SelectFocused. SelectFocused reveals and processes the element,
 * then clears the service's selection. HostedElement and HostedElementPlaceholder record which
 * element is out of its slot and where it must go back.
 */
using System.Collections;
using DailyScratcher.API;
using DailyScratcher.Services;
using DailyScratcher.Views;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ValraRia.API;
using ValraRia.Utilities;

namespace DailyScratcher.Mediators
{
    public class ScratchFocusPanelMediator : Mediator, IPointerClickHandler
    {
        [Inject]
        public ScratchFocusPanelView View { get; set; }
        [Inject]
        public DailyScratcherService DailyScratcherService { get; set; }

        /// <summary>
        /// Settings for one flight, held by reference so that OnSelectionChanged can set duration
        /// to zero while the coroutine is still reading it. The next loop check then fails, and the
        /// element snaps straight to its target.
        /// </summary>
        private class FlyCoroutineData
        {
            public Coroutine handle;
            public RectTransform element;
            public Button elementButton;
            public RectTransform target;
            public float duration;
            public InterpelationType mode;
            public bool enablePainter;
        }
        private ScratcherElement HostedElement;
        private RectTransform HostedElementPlaceholder;
        private Coroutine focusHandle;
        /// <summary>
        /// A single wait object shared by every auto-select run, so a new one is not allocated on
        /// each restart.
        /// </summary>
        private WaitForSeconds autoSelectDelay = new WaitForSeconds(4);
        private Coroutine delayAutoselectHandle;
        private FlyCoroutineData FlyToBoardCoroutineData;
        private FlyCoroutineData FlyToFocusCoroutineData;

        public override void OnRegister()
        {
            DailyScratcherService.AddOnSelectionChange(OnSelectionChanged);
            base.OnRegister();
        }

        public override void OnRemove()
        {
            // Detaches painting input from the focus target so the painter stops reading strokes
            // once this mediator is removed.
            View.painter.SetPaintingInput(null);
            DailyScratcherService.RemoveOnSelectionChange(OnSelectionChanged);
            base.OnRemove();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // With no canvas group present, every click selects. Otherwise, clicks are ignored
            // while FocusBoard has the panel blocking raycasts but not yet interactable, that is,
            // during a fade.
            if (View.ScratchFocusCanvasGroup)
            {
                if (!View.ScratchFocusCanvasGroup.blocksRaycasts) return;
                if (!View.ScratchFocusCanvasGroup.interactable) return;
            }
            SelectFocused();
        }

        private void OnSelectionChanged()
        {
            // Cutting any flight still running to zero duration makes it finish on its next frame,
            // so an old flight does not keep moving an element alongside the new flights.
            if (FlyToBoardCoroutineData != null)
                FlyToBoardCoroutineData.duration = 0;
            if (FlyToFocusCoroutineData != null)
                FlyToFocusCoroutineData.duration = 0;

            bool enablePainter = DailyScratcherService.currentElement != null;

            // Sends the previously focused element home. Its coverage listener is removed first,
            // so scratching that element no longer triggers a selection.
            if (HostedElement != null && HostedElementPlaceholder)
            {
                FlyToBoardCoroutineData = new FlyCoroutineData()
                {
                    duration = View.FlightToBoard.duration,
                    mode = View.FlightToBoard.mode,
                    element = HostedElement.rectTransform,
                    elementButton = HostedElement.button,
                    target = HostedElementPlaceholder,
                    enablePainter = enablePainter
                };
                FlyToBoardCoroutineData.handle = StartCoroutine(FlyToTargetRectAndParent(FlyToBoardCoroutineData));
                View.painter.OnCoverageChanged.RemoveListener(WhenCoverageChanged);
                HostedElement = null;
                HostedElementPlaceholder = null;
            }

            if (enablePainter)
            {
                HostedElement = DailyScratcherService.currentElement;
                // The element's current parent is the board slot it will later fly back to. The
                // cast requires that parent to be a RectTransform.
                HostedElementPlaceholder = (RectTransform)HostedElement.rectTransform.parent;
                FlyToFocusCoroutineData = new FlyCoroutineData()
                {
                    duration = View.FlightToFocus.duration,
                    mode = View.FlightToFocus.mode,
                    element = HostedElement.rectTransform,
                    elementButton = HostedElement.button,
                    target = View.TargetFocusTransform,
                    enablePainter = true
                };

                View.painter.SetPaintingInput(View.TargetFocusTransform);
                View.painter.OnCoverageChanged.AddListener(WhenCoverageChanged);
                FlyToFocusCoroutineData.handle = StartCoroutine(FlyToTargetRectAndParent(FlyToFocusCoroutineData));

                this.RestartCoroutine(AutoSelectIfInactiveRoutine(), ref delayAutoselectHandle);
            }

            // The backdrop fade lasts as long as the longer flight, for example 0.5 s when the
            // flights take 0.3 s and 0.5 s, so the panel stays non-interactable until both flights
            // would be done.
            float maxFlightDuration = Mathf.Max(View.FlightToBoard.duration, View.FlightToFocus.duration);
            this.RestartCoroutine(FocusBoard(maxFlightDuration, enablePainter), ref focusHandle);
        }

        /// <summary>
        /// Temporarily reparents the element to this mediator, keeping its world position. Centre
        /// anchors make sizeDelta equal the real size, so interpolating sizeDelta animates the
        /// size. Lerp advances by deltaTime/duration each frame: with 0.5 s at 60 fps that is about
        /// 0.033 per frame, roughly 30 frames. The target's position is re-read every frame. A zero
        /// duration skips the loop entirely.
        /// </summary>
        private IEnumerator FlyToTargetRectAndParent(FlyCoroutineData data)
        {
            float lerp = 0;
            Vector3 startPosition = data.element.position;
            Vector2 startSize = data.element.rect.size;
            Vector2 targetSize = data.target.rect.size;
            data.element.SetParent(transform, true);
            data.element.anchorMax = data.element.anchorMin = new Vector2(0.5f, 0.5f);
            while (data.duration > float.Epsilon && lerp < 1)
            {
                lerp = Mathf.MoveTowards(lerp, 1, Time.deltaTime / data.duration);
                data.element.sizeDelta = Interpelation.Interpelate(startSize, targetSize, lerp, data.mode);
                data.element.position = Interpelation.Interpelate(startPosition, data.target.position, lerp, data.mode);
                yield return null;
            }
            SnapToTarget(data);
            // After snapping, the painter is enabled or disabled as the flight requested. Its
            // output becomes the cover image of whichever element is hosted at that moment, or
            // null when none is hosted.
            View.painter.enabled = data.enablePainter;
            var image = HostedElement == null ? null : HostedElement.coverImage;
            View.painter.SetPaintingOutput(image);
        }

        /// <summary>
        /// Places the element on the target's position, reparents it while keeping its world
        /// position, then stretches the anchors with a zero sizeDelta so it fills the target
        /// exactly. The broadcast makes children under the nearest CanvasGroup re-read group state
        /// after the parent change.
        /// </summary>
        private void SnapToTarget(FlyCoroutineData data)
        {
            data.element.anchorMax = data.element.anchorMin = new Vector2(0.5f, 0.5f);
            data.element.position = data.target.position;
            data.element.SetParent(data.target, true);
            data.element.anchorMax = Vector2.one;
            data.element.anchorMin = Vector2.zero;
            data.element.sizeDelta = Vector2.zero;
            var canvasGroup = data.elementButton.GetComponentInParent<CanvasGroup>();
            if (canvasGroup)
            {
                canvasGroup.BroadcastMessage("OnCanvasGroupChanged");
            }
        }

        private IEnumerator AutoSelectIfInactiveRoutine()
        {
            yield return autoSelectDelay;
            SelectFocused();
        }

        /// <summary>
        /// During the fade the panel blocks raycasts but is not interactable, so clicks are
        /// swallowed and OnPointerClick ignores them. At the end, both flags follow focus, so an
        /// unfocused panel lets clicks through to the board.
        /// </summary>
        private IEnumerator FocusBoard(float duration, bool focus)
        {
            View.ScratchFocusCanvasGroup.alpha = 1;
            View.ScratchFocusCanvasGroup.blocksRaycasts = true;
            View.ScratchFocusCanvasGroup.interactable = false;
            float lerp = 0;
            Color startColor = View.backdrop.color;
            Color targetColor = focus ? View.backdropFocusedColor : View.backdropUnfocusedColor;
            while (duration > float.Epsilon && lerp < 1)
            {
                lerp = Mathf.MoveTowards(lerp, 1, Time.deltaTime / duration);
                if (View.backdrop)
                {
                    View.backdrop.color = Color.Lerp(startColor, targetColor, lerp);
                }
                yield return null;
            }
            if (View.backdrop)
            {
                View.backdrop.color = targetColor;
            }
            View.ScratchFocusCanvasGroup.alpha = 1;
            View.ScratchFocusCanvasGroup.blocksRaycasts = focus;
            View.ScratchFocusCanvasGroup.interactable = focus;
        }

        /// <summary>
        /// Stops any pending auto-select first, so a single selection cannot fire twice. Revealing
        /// comes before processing because the board's process handler reads the reveal counts that
        /// the reveal updates.
        /// </summary>
        private void SelectFocused()
        {
            this.TryStopCoroutine(ref delayAutoselectHandle);
            if (!DailyScratcherService.currentElement) return;
            DailyScratcherService.SetElementRevealed(DailyScratcherService.currentElement, true);
            DailyScratcherService.ProcessElement(DailyScratcherService.currentElement);
            DailyScratcherService.currentElement = null;
        }

        /// <summary>
        /// Below the threshold, each coverage change restarts the four-second countdown, so
        /// auto-select only fires four seconds after the last scratch.
        /// </summary>
        private void WhenCoverageChanged(float coverage)
        {
            if (coverage >= DailyScratcherService.revealPercentageThreshold)
            {
                SelectFocused();
            }
            else
            {
                this.RestartCoroutine(AutoSelectIfInactiveRoutine(), ref delayAutoselectHandle);
            }
        }
    }
}
