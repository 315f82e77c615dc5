/*
 * A strange View for the slot game's bet and spin panel. Each button handler plays the button
 * press clip, may change the line or bet index on CasinoHouse, and then refreshes the counters
 * through UpdateUI. The counters read the line count and bet totals back from CasinoHouse rather
 * than keeping their own values. Nothing is shown or played until CasinoHouse and AudioService are
 * assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.AudioServices;
using Zalvelix.Leaderboards;
using ValraRia.UI;
using System.Collections;
using static UnityEngine.UI.Button;

namespace BE
{
    public class SceneSlotGame : View
    {
        //===============================================================
        // Fields
        //===============================================================

        //=======================================
        // Spin Button Panel
        //=======================================
        [Header("Bets Panel")]
        public Button btnLines;
        public InterpelatedTextCounter LineUI;

        public Button btnBet;
        public InterpelatedTextCounter BetUI;
        public InterpelatedTextCounter TotalBetUI;

        [Header("Spin Button Panel")]
        public InterpelatedTextCounter LastWinUI;
        public InterpelatedTextCounter GoldUI;

        public Button btnSpin;
        public AudioService AudioService { get; set; }
        
        public CasinoHouse CasinoHouse { get; set; }

        //===============================================================
        // Methods for/from SuperClass/Interfaces
        //===============================================================

        virtual protected void Start()
        {
            UpdateUI();
        }

        public virtual void OnButtonShop()
        {
            PlayButtonPressAudio();
        }

        public void OnButtonMaxLine()
        {
            PlayButtonPressAudio();
            // Jumps straight to the highest line index before the counters are refreshed.
            CasinoHouse.LineIndex = CasinoHouse.MaxLineIndex;
            UpdateUI();
        }

        public void OnButtonLines()
        {
            PlayButtonPressAudio();
        }

        public void OnButtonBet()
        {
            PlayButtonPressAudio();
            // The index steps up by one and is clamped rather than wrapped, so pressing at the top
            // leaves it there: with MinBetIndex 0, MaxBetIndex 4 and BetIndex 4, Clamp(5, 0, 4)
            // keeps 4.
            CasinoHouse.BetIndex = Mathf.Clamp(CasinoHouse.BetIndex + 1, CasinoHouse.MinBetIndex, CasinoHouse.MaxBetIndex);
            UpdateUI();
        }

        public void OnGeneralButtonPress()
        {
            PlayButtonPressAudio();
        }

        public void OnButtonSpin()
        {
            PlayButtonPressAudio();
            UpdateUI();
        }

        public virtual void UpdateUI()
        {
            // Start and several handlers call this, so while CasinoHouse is unset the counters are
            // left as they are.
            if (CasinoHouse == null) { return; }

            if (LineUI)
            {
                LineUI.SetTargetValue(CasinoHouse.Line);
            }
            if (BetUI)
            {
                // The per-line bet is derived from the total, so a TotalBet of 50 over 10 lines
                // shows 5.
                BetUI.SetTargetValue(CasinoHouse.TotalBet / CasinoHouse.Line);
            }
            if (TotalBetUI)
            {
                TotalBetUI.SetTargetValue(CasinoHouse.TotalBet);
            }
        }

        /// <summary>
        /// Only the lines, bet and spin buttons are toggled; any other button keeps its
        /// interactable state.
        /// </summary>
        public virtual void ButtonEnable(bool bEnable)
        {
            btnLines.interactable = bEnable;
            btnBet.interactable = bEnable;
            btnSpin.interactable = bEnable;
        }

        public void OnSpinEnd()
        {
            UpdateUI();
        }

        [System.Obsolete]
        public void OnSplashHide(int value)
        {

        }

        [System.Obsolete]
        public IEnumerator SlotSplashHide(int value, float fDelay)
        {
            // Delays of 0.01 seconds or less are skipped, so the coroutine ends on its first step.
            if (fDelay > 0.01f) { yield return new WaitForSeconds(fDelay); }
        }

        //===============================================================
        // AUDIO
        //===============================================================
        public void PlayButtonPressAudio()
        {
            // With no audio service assigned, the press stays silent instead of failing.
            if (!AudioService) { return; }
            AudioService.PlayPooledClip("Noise", "BUTTON_PRESS");
        }
    }
}
