/*
 * Gives each slashable object its motion parameters and removes it when the minigame closes. On
 * registration it samples screen time and the height bounds from the settings at the game's
 * current progress, and it listens for the close signal to destroy its own game object.
 */
namespace NinjaGame.mediator
{
    using NinjaGame.ext;
    using NinjaGame.model;
    using NinjaGame.signal;
    using NinjaGame.view;
    using strange.extensions.mediation.impl;

    /// <summary>
    /// Slashable movement ninja game mediator.
    /// </summary>
    /// /////////////////keeps slashable objects in the minigame moving
    public class SlashableMovementNinjaGameMediator : Mediator
    {
        [Inject]
        public SlashableMovementNinjaGameView View { get; set; }
        [Inject]
        public ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public CloseNinjaGameSignal OnUnloadGame { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            this.OnUnloadGame.AddListener(this.WhenGameCloses);
            // These values are sampled once, here, so an object keeps the values for the moment it
            // registered; later difficulty changes reach only objects that register afterwards.
            this.View.ScreenTime = this.Settings.LerpOverDuration(this.Settings.ScreenTime);
            this.View.MaxHeight = this.Settings.LerpOverDuration(this.Settings.MaxHeight);
            this.View.MinHeight = this.Settings.LerpOverDuration(this.Settings.MinHeight);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            this.OnUnloadGame.RemoveListener(this.WhenGameCloses);
        }

        private void WhenGameCloses()
        {
            if (this.gameObject && !this.gameObject.IsNull())
            {
                Destroy(this.gameObject);
            }
        }
    }
}
