/*
 * Candy whose accepted press swaps its image to ExplosionSprite.
 */
using UnityEngine;

namespace CandyCatch
{
	public class BadCandy : CandyPiece
	{
		public Sprite ExplosionSprite;

		protected override void ObjectClicked()
		{
			image.sprite = ExplosionSprite;
		}
	}
}
