/*
 * Connects one bomb view to the game. At registration it picks a random bomb config from settings
 * and loads that config's sprite and hit sound. When the view reports a collision, it adds the
 * bomb's point value to the score and dispatches the shared explosion signal. Every registered
 * bomb mediator listens to that signal, so one hit makes all of them explode.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using NinjaGame.model;
using NinjaGame.ext;

namespace NinjaGame.mediator
{
    public class BombColliderMediator : Mediator
    {
        /// <summary>
        /// The config used for scoring. InitalizeBomb always leaves it non-null, falling back to an
        /// entry worth zero points.
        /// </summary>
        private ModelNinjaSlashableData BombConfigData;

        [Inject]
        public view.BombColliderView View { get; set; }

        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public signal.BombExplodesNinjaGameSignal OnBombHit { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.OnBombCollision.AddListener(WhenBombHit);
            OnBombHit.AddListener(WhenAnyBombHit);

            InitalizeBomb();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // RemoveAllListeners clears every listener on the view's collision event, not only
            // WhenBombHit.
            View.OnBombCollision.RemoveAllListeners();
            OnBombHit.RemoveListener(WhenAnyBombHit);

        }

        /// <summary>
        /// called from the collider view
        /// </summary>
        private void WhenBombHit()
        {
            // With the fallback config, pointValue is 0, so the score does not change.
            Settings.Points += BombConfigData.pointValue;
           

            // causes all other bombs to explode as well
            OnBombHit.Dispatch();
        }

        private void WhenAnyBombHit()
        {
            // Returns early when ext.Utilities.IsNull reports the view or the GameObject as null,
            // so Explode is not called on it.
            if (ext.Utilities.IsNull(View) || ext.Utilities.IsNull(gameObject))
                return;

            View.Explode();
        }


        private void InitalizeBomb()
        {
            BombConfigData = new ModelNinjaSlashableData();
            BombConfigData.pointValue = 0;

            if (Settings.BombsData == null || 
                Settings.BombsData.Length == 0)
                return;

            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Length - 1 can be picked. For example, a Length of 3 gives 0, 1 or 2.
            ModelNinjaSlashableData pickedData = Settings.BombsData[UnityEngine.Random.Range(0, Settings.BombsData.Length)];

            // A null array entry keeps the fallback config, so a later hit does not throw in
            // WhenBombHit.
            if (pickedData == null)
                return;
            BombConfigData = pickedData;

            // load UI image
            UnityEngine.Sprite bombImage = UnityEngine.Resources.Load<UnityEngine.Sprite>(BombConfigData.ImagePath);
            // The sprite and the clip are replaced only when both the loaded asset and the view's
            // target exist; otherwise the view keeps what it had.
            if (bombImage != null && View.bombImage != null)
                View.bombImage.sprite = bombImage;

            // load sound clip
            UnityEngine.AudioClip bombclip = UnityEngine.Resources.Load(BombConfigData.AudioWhenHitPath) as UnityEngine.AudioClip;
            if (bombclip != null && View.AudioSource != null)
                View.AudioSource.clip = bombclip;
            
        }

    }
}
