/*
 * Gives the plain, JSON-friendly shape of one wedge as the server sends it. Colours and sizes are
 * float arrays, and assets are names that WedgeRouletteGameModel.LoadDependentData resolves.
 */
namespace RouletteGame.model
{
    using System;
    using UnityEngine;
    [Serializable]
    public class WedgeRouletteGameFromServerModel
    {
        public float WedgeFlexibleSize;
        /// <summary>
        /// Read as four RGBA components at indices 0 to 3, so a shorter array from the server
        /// throws when the wedge is loaded.
        /// </summary>
        public float[] BackgroundColor = new float[4] { 1, 0, 1, 1 };
        public string OverlayImageToLoad;
        public float OverlayOffset;
        public float OverlayRotation;
        public float[] OverlaySize = new float[2] { 100, 100 };
        public string AudioOnLandedToload;
        public WedgeActionsModel[] WedgeActions;
        public float _width;
        public float DegreesOffset { get; set; }
    }
}
