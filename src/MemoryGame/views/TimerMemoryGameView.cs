/*
 * Counts a timer down from a start value to zero in a coroutine and shows it as tens, ones, tenths
 * and hundredths digits. Every write to Timer refreshes the digits. Paused freezes the count
 * without stopping the coroutine. When the value reaches zero, IsTiming is cleared and OnTimesUp
 * is invoked.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MemoryGame.views
{
    public class TimerMemoryGameView : View
    {
        /// <summary>
        /// Maps a single digit from 0 to 9 to its text, indexed by the remainders computed in
        /// TimerToUI.
        /// </summary>
        private static string[] _cachedString = new string[]
        {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
        };

        private float _timer;

        private Coroutine _timerHandle;
        public Text Tens;
        public Text Ones;
        public Text Tenths;
        public Text Hundredths;

        public bool Paused;
        public TextChangeAnimation TextChange;

        public bool IsTiming { get; private set; }

        public float Timer {
            get {
                return _timer;
            }
            set {
                _timer = value;
                TimerToUI();
            }
        }

        public UnityEvent OnTimesUp = new UnityEvent();
        #region runtime

        protected void Awake()
        {
            IsTiming = false;
        }

        void TimerToUI()
        {
            // Works in hundredths. For example, 12.5 gives 1250, and repeated % 10 with division
            // by 10 yields the digits 0, 5, 2 and 1 for hundredths, tenths, ones and tens. Values
            // of 100 or more show only their last two whole digits.
            var convert = Mathf.FloorToInt(Timer * 100f); //to decinums

            //grab lowest decimal value as the 100ths tens
            Hundredths.text = _cachedString[convert % 10];

            //drop lowest decimal value and grab new 100ths tens
            convert = (int)(convert * 0.1f);
            Tenths.text = _cachedString[convert % 10];

            //drop 10th tens
            convert = (int)(convert * 0.1f);
            Ones.text = _cachedString[convert % 10];

            //drop ones
            convert = (int)(convert * 0.1f);
            Tens.text = _cachedString[convert % 10];
        }

        #endregion

        /// <summary>
        /// Restarts the countdown. Any RunTimer started here earlier is stopped first, so only one
        /// of these coroutines updates Timer.
        /// </summary>
        public void StartTimer(float startTime = 99)
        {
            if (_timerHandle != null)
                StopCoroutine(_timerHandle);

            _timerHandle = StartCoroutine(RunTimer(startTime));
        }

        IEnumerator RunTimer(float startTime)
        {
            int lastTime = (int)startTime;
            Timer = startTime;
            IsTiming = true;

            while (Timer > 0)
            {
                // Below 5 seconds, the animation plays when the whole-second part differs from the
                // one recorded on the previous counting frame, for example when 4.01 becomes 3.99.
                if (Timer < 5 && lastTime != (int)Timer)
                {
                    TextChange.Play();
                }

                // While Paused, neither Timer nor lastTime changes, but the loop keeps yielding
                // one frame at a time.
                if (!Paused)
                {
                    lastTime = (int)Timer;
                    // MoveTowards clamps at 0, so the loop ends on exactly zero rather than on a
                    // negative value.
                    Timer = Mathf.MoveTowards(Timer, 0, Time.deltaTime);
                }
                yield return null;
            }

            // This runs only when the countdown reaches zero. A countdown replaced by a new
            // StartTimer never invokes OnTimesUp.
            IsTiming = false;
            OnTimesUp.Invoke();
        }
    }
}
