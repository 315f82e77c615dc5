/*
 * Starts the background music when the ninja game opens and stops it when the game closes. It
 * listens to the open and close signals for as long as the mediator is registered.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace NinjaGame.mediator
{
    public class AudioManagerNinjaGameMediator : Mediator
    {
        [Inject]
        public view.AudioManagerNinjaGameView View { get; set; }        

        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public signal.OpenNinjaGameSignal OnLoadGame { get; set; }

        [Inject]
        public signal.CloseNinjaGameSignal OnUnloadGame { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            OnLoadGame.AddListener(WhenGameOpens);
            OnUnloadGame.AddListener(WhenGameCloses);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            // The listeners are removed together with the mediator, so later open or close signals
            // no longer drive this view.
            OnLoadGame.RemoveListener(WhenGameOpens);
            OnUnloadGame.RemoveListener(WhenGameCloses);

        }

        //game opens: load and play the music
        void WhenGameOpens()
        {
			// The clip path comes from settings. If no clip loads, the channel keeps its current
			// clip and View.Play still runs.
			AudioClip clip = Resources.Load<AudioClip>(Settings.MusicPath);
			if (clip != null)
                View.BGMChannel.clip = clip;

            View.Play();
        }

        //game closes: stop the music
        private void WhenGameCloses()
        {
            View.Stop();
        }
    }
}
