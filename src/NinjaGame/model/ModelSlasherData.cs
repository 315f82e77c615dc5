namespace NinjaGame.model
{
    using UnityEngine;

    /// <summary>
    /// Per-pointer slash state that the slasher mediator and view share; the mediator sets the
    /// starting values.
    /// </summary>
    public class ModelSlasherData
    {
        /// <summary>
        /// Whether or not this slasher is active.  (if it's attached to a mouse/touch input)
        /// </summary>
        public bool IsActive { get; set; }

        public Canvas Canvas { get; set; }

        /// <summary>
        /// WorldPosition of this slasher on the previous update
        /// </summary>
        public Vector2 LastPositon { get; set; }

        /// <summary>
        /// WorldPosition of this slasher on this update
        /// </summary>
        public Vector2 WorldPosition { get; set; }

        /// <summary>
        /// AnchoredPosition of this slasher on this update
        /// </summary>
        public Vector2 AnchoredPosition { get; set; }

        /// <summary>
        /// AnchoredPosition of this slasher on previous update
        /// </summary>
        public Vector2 LastAnchoredPosition { get; set; }

        /// <summary>
        /// Calculated velocity of the slasher
        /// </summary>
        public Vector2 AnchoredVelocity { get; set; }

        /// <summary>
        /// Normalized vector between position and lastPosition
        /// </summary>
        public Vector2 SlashDirection { get; set; }
    }
}
