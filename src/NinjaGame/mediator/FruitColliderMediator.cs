/*
 * Connects one fruit view to the game. At registration it picks a random fruit config from
 * settings and loads that config's hit sound. When the view reports a slice, it explodes the fruit
 * and dispatches the fruit's point value on the slice signal. The fruit also explodes on the first
 * open, close or bomb-explosion signal after registration.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using NinjaGame.model;

namespace NinjaGame.mediator
{
    public class FruitColliderMediator : Mediator
    {
        private ModelNinjaSlashableData FruitConfigData;

        [Inject]
        public view.FruitColliderView View { get; set; }

        [Inject]
        public model.ModelNinjaGameSettings Settings { get; set; }

        [Inject]
        public model.ModelSlasherData SlasherData { get; set; }

        [Inject]
        public signal.SliceFruitNinjaGameSignal OnCutFruit { get; set; }

        [Inject]
        public signal.OpenNinjaGameSignal OnOpen { get; set; }

        [Inject]
        public signal.CloseNinjaGameSignal OnClose { get; set; }

        [Inject]
        public signal.BombExplodesNinjaGameSignal OnBombExplode { get; set; }

        [Inject]
        public signal.RepaintNinjaGameSignal Repaint { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            // SlasherData is handed to the view before the collision listener is attached.
            View.SlasherData = SlasherData;
            View.OnFruitCollision.AddListener(WhenFruitSliced);
            // AddOnce listeners remove themselves after their first call, so each of these
            // reactions happens at most once per registration.
            OnOpen.AddOnce(DestroyFruit);
            OnClose.AddOnce(DestroyFruit);
            OnBombExplode.AddOnce(ExplodeFruit);

            InitalizeFruit();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            View.OnFruitCollision.RemoveListener(WhenFruitSliced);
            OnOpen.RemoveListener(DestroyFruit);
            OnClose.RemoveListener(DestroyFruit);
            OnBombExplode.RemoveListener(ExplodeFruit);
        }

        /// <summary>
        /// called from the collider view
        /// </summary>
        void WhenFruitSliced()
        {
            View.Explode();
            // The explosion starts before the point value is sent. When no config was picked, the
            // value comes from a freshly constructed ModelNinjaSlashableData.
            OnCutFruit.Dispatch(FruitConfigData.pointValue);

        }

        void ExplodeFruit()
        {
            View.Explode();
        }

        void DestroyFruit()
        {
            View.Explode();
        }

        private void InitalizeFruit()
        {
            // Starts from a new config, so FruitConfigData is never null, even when settings list
            // no fruit or the picked entry is null.
            FruitConfigData = new ModelNinjaSlashableData();

            if (Settings.FruitsData == null || Settings.FruitsData.Length == 0)
                return;

            // The int overload of Random.Range excludes its upper bound, so the index always falls
            // inside the array.
            ModelNinjaSlashableData pickedData = Settings.FruitsData[UnityEngine.Random.Range(0, Settings.FruitsData.Length)];

            if (pickedData == null)
                return;
            FruitConfigData = pickedData;

            //load sound clip
            UnityEngine.AudioClip fruitclip = UnityEngine.Resources.Load(FruitConfigData.AudioWhenHitPath) as UnityEngine.AudioClip;
            // Only the hit sound is loaded here; unlike the bomb, no sprite is set.
            if (fruitclip != null && View.fruitAudio != null)
                View.fruitAudio.clip = fruitclip;

        }       

    }
}
