/*
 * Holds scene references for the candy catch game and has no logic of its own: count labels, a
 * timer renderer, spawn height and width values, three candy prefabs, a candy holder transform and
 * a screen shake animation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using strange.extensions.mediation.impl;

namespace CandyCatch
{
    public class CandyCatchGameView : View
    {

        public GameObject WindowViewObj;
        public RectTransform MainCanvas;

        public Text CandiesCaughtText;
        public Text ComboText;
        public TimerToTextRenderer TimerToTextRenderer;
        public Text BadCandiesCaughtText;
        public float SpawnHeight;
        public Vector2 SpawnWidth;

        public GameObject GoodCandyPrefab;
        public GameObject BadCandyPrefab;
        public GameObject ComboCandyPrefab;
        public Transform CandyHolder;
        

        public ScreenShakeAnimation ScreenShakeAnimation;


    }
}
