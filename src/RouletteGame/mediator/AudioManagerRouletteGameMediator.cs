/*
 * Drives the audio view's two channels from game signals, taking clips from the shared settings
 * model or, on landing, from the wedge itself. Background music starts when the game opens and
 * stops when it ends. Each sound effect stops the effect channel before playing, so the new clip
 * replaces whatever was playing. Listeners are added on register and removed on remove in matching
 * pairs.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RouletteGame.signal;
using ValraRia.Controller;
using RouletteGame.model;
using RouletteGame.view;

namespace RouletteGame.mediator
{
    public class AudioManagerRouletteGameMediator : Mediator
    {
        [Inject] public AudioManagerRouletteGameView View { get; set; }
        [Inject] public ModelRouletteGameSettings Settings { get; set; }
        [Inject] public OpenRouletteGameSignal OnOpen { get; set; }
        [Inject] public LandedOnWedgeRouletteGameSignal OnLandedWedge { get; set; }
        [Inject] public HitWedgePegRouletteGameSignal OnPegHit { get; set; }
        [Inject] public SpinRouletteGameSignal OnSpin { get; set; }
        [Inject] public EndRouletteGameSignal OnGameEnd { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            OnOpen.AddListener(WhenGameOpens);
            OnLandedWedge.AddListener(WhenLandedOnWedge);
            OnPegHit.AddListener(WhenHitPeg);
            OnGameEnd.AddListener(WhenGameEnds);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            OnOpen.RemoveListener(WhenGameOpens);
            OnLandedWedge.RemoveListener(WhenLandedOnWedge);
            OnPegHit.RemoveListener(WhenHitPeg);
            OnGameEnd.RemoveListener(WhenGameEnds);
        }

        void WhenGameOpens()
        {
            View.Play(View.BGMChannel, Settings.AudioMusicClip, Settings);
        }

        void WhenWheelSpins()
        {
            View.Stop(View.SFXChannel);
            View.Play(View.SFXChannel, Settings.AudioSpinWheelClip, Settings);
        }

        void WhenLandedOnWedge(WedgeRouletteGameModel Wedge)
        {
            View.Stop(View.SFXChannel);
            View.Play(View.SFXChannel, Wedge.AudioOnLanded, Settings);
        }

        void WhenHitPeg(float rotationSpeed)
        {
            // Every peg hit restarts the spin-wheel clip; the rotation speed it receives is not
            // used.
            View.Stop(View.SFXChannel);
            View.Play(View.SFXChannel, Settings.AudioSpinWheelClip, Settings);
        }

        void WhenGameEnds()
        {
            // Only the music channel is stopped here; the end clip is played on the effect channel
            // without stopping that channel first.
            View.Stop(View.BGMChannel);
            View.Play(View.SFXChannel, Settings.AudioGameEndClip, Settings);
        }
    }
}
