/*
 * Serializable data for one card kind: its matching GroupID, bad flag, coin and multiplier values,
 * and the resource path of its front image.
 */
using UnityEngine;
using System;

namespace MemoryGame.models
{
	[Serializable]
	public class CardMemoryGameModel
	{
        /// <summary>
        /// Not serialized; SetSprite fills it at runtime from FrontSpritePath.
        /// </summary>
        [NonSerialized]
        [Tooltip("The front motiff of this card")]
		public Sprite FrontSprite;
		
		[Tooltip("Will selecting this card end the game?")]
		public bool IsBad;
		
		[Tooltip("What group this card belongs to when considering matches")]
		public int GroupID;

        [Tooltip("how many coins are awarded when this card matches")]
        public int CoinValue;

        [Tooltip("Will this reset your multiplier if this card doesn't match?")]
        public bool IsComboBreaker;

		[Tooltip("how much the multiplier increased when this card matches")]
		public int MultiplierValue;

        [Tooltip("The resources path to the sprite to load")]
        public string FrontSpritePath = string.Empty;

        /// <summary>
        /// The front sprite is assigned inside the FindAsset callback rather than returned.
        /// </summary>
        public void SetSprite(SlotGameResources gameResources)
        {
            gameResources.FindAsset("MemoryContext", FrontSpritePath, (Sprite sprite) => FrontSprite = sprite);
        }
    }
}
