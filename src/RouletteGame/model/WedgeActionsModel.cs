/*
 * Pairs one wedge action type with an integer value, serializable for JSON and the Unity
 * inspector.
 */
namespace RouletteGame.model
{
	using System;

	[Serializable]
	public class WedgeActionsModel
	{
		public WedgeActionTypes ActionType;
		public int ActionValue;
	}
}
