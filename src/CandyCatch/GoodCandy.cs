/*
 * Good candy kind; an accepted press adds nothing beyond the base animation.
 */
using UnityEngine;

namespace CandyCatch
{
	public class GoodCandy : CandyPiece
	{
		protected override void ObjectClicked()
		{
		}
	}
}
