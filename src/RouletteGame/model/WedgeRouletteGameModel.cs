/*
 * Builds the runtime model of one wheel wedge: its size, colour, overlay sprite, landing sound and
 * the actions it carries. LoadDependentData copies the plain fields from the server model and
 * starts fetching the sprite and the audio clip. Those two fields are set later from callbacks,
 * not before the method returns.
 */
namespace RouletteGame.model
{
	using System;
	using UnityEngine;

using Zalvelix.Game.Init;
	using Obvelor;


	///  The action that could be taken if this wedge land is intrereted.
	/// This wedge was the one to pick in the roulette.
	[Serializable]
	public class WedgeRouletteGameModel
	{

		public float WedgeFlexibleSize;
		public float DegreesOffset { get; set; }

		public Color BackgroundColor;

		public Sprite OverlayImage;
		public float OverlayOffset;
		public float OverlayRotation;

		/// <summary>
		/// Unity does not serialize this field, so an inspector value is not kept;
		/// LoadDependentData sets it from the server's two-element size array.
		/// </summary>
		[NonSerialized]
		public Vector2 OverlaySize;

		public AudioClip AudioOnLanded;
		public string AudioOnLandedToload;
		public WedgeActionsModel[] WedgeActions;

		private float _width;
		public float Width {
			get {
				return _width;
			}
			// Any assigned value is clamped into 0 to 1, so setting 1.4 stores 1 and setting -0.2
			// stores 0.
			set {
				_width = Mathf.Clamp(value, 0.0f, 1.0f);
			}
		}

		public void LoadDependentData(IUtilityService utilites, SlotGameResources gameResources, WedgeRouletteGameFromServerModel fromServerModel)
		{
			WedgeFlexibleSize = fromServerModel.WedgeFlexibleSize;
			BackgroundColor = new Color(fromServerModel.BackgroundColor[0], fromServerModel.BackgroundColor[1], fromServerModel.BackgroundColor[2], fromServerModel.BackgroundColor[3]);
			// The sprite is looked up by name under "RouletteContext", and OverlayImage is
			// assigned only when the callback runs. Code that reads it straight after loading may
			// still find it null.
			gameResources.FindAsset("RouletteContext", fromServerModel.OverlayImageToLoad, (val) => { OverlayImage = val; });
			OverlayOffset = fromServerModel.OverlayOffset;
			OverlayRotation = fromServerModel.OverlayRotation;
			OverlaySize = new Vector2(fromServerModel.OverlaySize[0], fromServerModel.OverlaySize[1]);
			// The landing clip loads the same way through the utility service, so AudioOnLanded
			// stays unset until its callback fires.
			utilites.LoadExternal<AudioClip>(fromServerModel.AudioOnLandedToload, (val) => { AudioOnLanded = val; });
			WedgeActions = fromServerModel.WedgeActions;
			_width = fromServerModel._width;
		}
	}
}
