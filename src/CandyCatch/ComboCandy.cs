/*
 * Combo candy kind; an accepted press adds nothing beyond the base animation.
 */
using UnityEngine;


namespace CandyCatch
{
	public class ComboCandy : CandyPiece
	{
		protected override void ObjectClicked()
		{
		}
	}
}
