/*
 * Inspector link to the daily cooldown's timer text renderer, with a binding flag.
 */
using DailyScratcher.API;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace DailyScratcher.Views
{
    public class ScratcherDailyTimerView : View
    {
        public TimerToTextRenderer timer;

        public bool bindTimer = true;
    }
}
