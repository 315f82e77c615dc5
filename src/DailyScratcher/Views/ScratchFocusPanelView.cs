/*
 * Holds the inspector references for the panel that shows one scratcher element up close: its
 * texture, canvas group, focus target, backdrop colours and painter, plus the animations that fly
 * an element to focus and back to the board.
 */
using DailyScratcher.API;
using DailyScratcher.Models;
using DailyScratcher.Services;
using DailyScratcher.Signals;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.API;
using ValraRia.Extensions;
using ValraRia.Extensions.DOTween;
using ValraRia.Signals;
using static DailyScratcher.API.ScratcherElement;

namespace DailyScratcher.Views
{
    public class ScratchFocusPanelView : View
    {
        public Texture scratcherTexture;
        public CanvasGroup ScratchFocusCanvasGroup;
        public RectTransform TargetFocusTransform;

        public Image backdrop;
        public Color backdropFocusedColor = new Color(0, 0, 0, 0.2f);
        public Color backdropUnfocusedColor = Color.clear;
        public Painter painter;

        public FlightAnimationData FlightToFocus;
        public FlightAnimationData FlightToBoard;
        [System.Serializable]
        public class FlightAnimationData
        {
            public InterpelationType mode = InterpelationType.SmoothStep;
            public float duration = 0.5f;
        }
    }
}
