/*
 * Prepares the shared slasher state when the slasher view registers: it records the enclosing
 * canvas and the pointer's current world position, then hands this same ModelSlasherData instance
 * to the view.
 */
namespace NinjaGame.mediator
{
    using NinjaGame.model;
    using NinjaGame.ext;
    using NinjaGame.signal;
    using NinjaGame.view;

    using UnityEngine;

    using strange.extensions.mediation.impl;
    using TMPro;

    /// <summary>
    /// Slasher movement ninja game mediator.
    /// </summary>
    public class SlasherMovementNinjaGameMediator : Mediator
    {
        [Inject]
        public SlasherMovementNinjaGameView View { get; set; }

        [Inject]
        public ModelSlasherData SlasherData
        {
            get;
            set;
        }

        [Inject]
        public OpenNinjaGameSignal OnLoadGame { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            this.SlasherData.Canvas = this.GetComponentInParent<Canvas>();
            // Requires an active object tagged NinjaCam that carries a Camera. Setting LastPositon
            // to the same point makes the first movement delta zero.
            this.SlasherData.WorldPosition = this.SlasherData.LastPositon = (Vector2)GameObject.FindGameObjectWithTag("NinjaCam").GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
            this.View.SlasherData = this.SlasherData;
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }
    }
}
