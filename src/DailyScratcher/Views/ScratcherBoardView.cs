/*
 * Inspector data for the scratcher board, which on Awake collects every ScratcherElement beneath
 * it and gives each one the board's cover sprite. The hint, winner and award timing fields are
 * configuration only.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using ValraRia.API;
using ValraRia.Extensions;
using ValraRia.Extensions.DOTween;
using DG.Tweening;
using UnityEngine.Events;
using ValraRia.Events.AdvanceEvents;
using ValraRia.Attributes;
using UnityEngine.UI;
using DailyScratcher.API;

namespace DailyScratcher.Views
{
    public class ScratcherBoardView : View
    {
        public List<ScratcherElement> elements;

        public float hintDelay = 1.4f;
        public float hintDuration = 6;
        public float hintSpacing;

        public Sprite CoverSprite;

        public CanvasGroup boardCanvasGroup;
        public List<Button> CloseGameButtons;
        public CanvasGroup WinnerTransform;

        public float AwardRevealHideDuration = 0.25f;
        public float AwardDuration = 3;
        public InterpelationType WinnerRevealAnimationType = InterpelationType.Cubic;

        /// <summary>
        /// Overwrites the serialized elements list with the components found at runtime, so entries
        /// set in the inspector do not survive Awake.
        /// </summary>
        private void Awake()
        {
            GetComponentsInChildren(elements);

            for (int i = 0; i < elements.Count; i++)
            {
                ScratcherElement element = elements[i];
                element.CoverSprite = CoverSprite;
            }
        }
    }
}
