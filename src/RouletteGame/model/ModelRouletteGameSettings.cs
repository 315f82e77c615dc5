/*
 * Holds the roulette game's settings as a scene component: static setup values, wheel and pick
 * tuning, audio clips and the live in-game counters. SetData fills the starting and tuning fields
 * from a dictionary of strings, turning JSON fields into arrays and building one runtime wedge
 * model for each server wedge. It does not touch the Current* counters, ControlsEnabled, the audio
 * clips, MainWindowName or the title. SetContext binds this same instance, so the values written
 * here are the ones the mediators and commands read.
 */
namespace RouletteGame.model
{
	using System.Collections.Generic;
	using System.Globalization;
	using PlayFab.Json;

	using DG.Tweening;
	using Zalvelix.Game.Init;
	using UnityEngine;
	using RouletteGame;
	using strange.extensions.injector.api;
	using Obvelor;

	public class ModelRouletteGameSettings : MonoBehaviour, IMiniGameSettings
	{
		[Header("Game Setup")]public string GameDescription;
		[Tooltip("Mini Game Reward Buckets")]public MiniGameRewardBucket[] MiniGameRewardBuckets;
		[Tooltip("how many coins the player will start with")] public int StartingCoins;
		[Header("Wheel Settings")]
		[Tooltip("The angle where the pick will rest on the wheel (in local space)")]public float PickParentOrientation;
		[Tooltip("The minimum starting rotation the wheel can be offset to.")] public float MinStartingRotation;
		[Tooltip("All the wedges that will populate the wheel")] public WedgeRouletteGameModel[] Wedges;
		[Tooltip("All the wedges that will populate the wheel(Server version of Data)")] public WedgeRouletteGameFromServerModel[] WedgesFromServer;

		[Tooltip("The Background music that plays during the game"),Header("Audio settings")] public AudioClip AudioMusicClip;
		[Tooltip("The audio clip to play when the wheel is spinning")] public AudioClip AudioSpinWheelClip;
		[Tooltip("The clip to play when the Game is over")] public AudioClip AudioGameEndClip;

		/// <summary>
		/// These fields hold state while a game runs rather than configuration. They have no
		/// initialisers and SetData never writes them, so they keep their inspector values until
		/// other code sets them.
		/// </summary>
		[Tooltip("Should the buttons be enabled?"),Header("In-Game settings")] public bool ControlsEnabled;
		[Tooltip("the current number of spins left")] public int CurrentSpins;
		[Tooltip("the current number of coins")] public int CurrentCoins;
		[Tooltip("the current minimum multiplier")] public int CurrentMinMultiplier;
		[Tooltip("the player's current multiplier")] public int CurrentMultiplier;
		[Tooltip("the current maximum multiplier")] public int CurrentMaxMultiplier;

		[SerializeField] private string m_MiniGameTitle = "RouletteWheel";
		[Header("Integrating with Slots")]
		[Tooltip("The name of the main window, so that the window can be hidden if necessary")] public string MainWindowName = string.Empty;
		[Tooltip("The starting number of spins for the player")] public int StartingSpins = 5;
		[Tooltip("The minimum possible multiplier at the start")] public int StartingMinMultiplier = 1;
		[Tooltip("The multiplier the player starts with")] public int StartingMultiplier = 1;
		[Tooltip("The maximum possible multiplier at the start")] public int StartingMaxMultiplier = 25;
		[Tooltip("The angle the pick is pointing (in local space)")] public float PickHomeRotation = 270;
		[Tooltip("how much the pick will wiggle when bouncing back to home ")] public float PickOscillationSpeed = 720;
		/// <summary>
		/// A rate per second, read against a progress value that runs from 0 to 1. At 5 the pick's
		/// reset phase lasts 1/5 = 0.2 seconds, and at 1 it lasts a full second.
		/// </summary>
		[Tooltip("how fast the pick will reset, 1 will be one second, 5 will be 1/5th of a second")] public float PickResetSpeed = 5;
		[Tooltip("The maximum starting rotation the wheel can be offset to.")] public float MaxStartingRotation = 360;
		/// <summary>
		/// Together with MaxStartingSpinSpeed this gives a speed range in degrees per second. With
		/// the defaults, 300 is under one turn per second and 1080 is three turns per second.
		/// </summary>
		[Tooltip("The minimum starting speed (in degrees per second) that the wheel can start spinning")] public float MinStartingSpinSpeed = 300;
		[Tooltip("The maximum starting speed (in degrees per second) that the wheel can start spinning")] public float MaxStartingSpinSpeed = 1080;
		[Tooltip("The minimum duration can spin for.")] public float MinSpinningDuration = 5;
		[Tooltip("The maximum duration can spin for.")] public float MaxSpinningDuration = 8;
		[Tooltip("The minimum Amount of time that the wheel will countinue to spin for when stopped.")] public float MinStopSpinTime = 0.5f;
		[Tooltip("The MAX Amount of time that the wheel will countinue to spin for when stopped.")] public float MaxStopSpinTime = 1;
		[Tooltip("current Volume level for the mini-game audio")] public float Volume = 0.5f;

		public string MiniGameTitle
		{
			get { return this.m_MiniGameTitle; }
			set { this.m_MiniGameTitle = value; }
		}
		/// <summary>
		/// Needs the injector to have SlotGameResources and IUtilityService bound, because every
		/// wedge is loaded through them. Every key read below must be present, or the dictionary
		/// indexer throws part way through and leaves the fields that were already assigned
		/// changed.
		/// </summary>
		public void SetData(IInjectionBinder injector, Dictionary<string, string> dataValues)
		{
			SlotGameResources gameResources = injector.GetInstance<SlotGameResources>();
			IUtilityService utility = injector.GetInstance<IUtilityService>();

			GameDescription = dataValues["GameDescription"];
			// int.Parse throws on text that is not a whole number, such as "5.0", so integer
			// settings must arrive as plain digits.
			StartingSpins = int.Parse(dataValues["StartingSpins"]);
			// The value is a JSON array held in one string and deserialized into the reward bucket
			// array.
			MiniGameRewardBuckets = JsonWrapper.DeserializeObject<MiniGameRewardBucket[]>(dataValues["MiniGameRewardBuckets"]);
			StartingCoins = int.Parse(dataValues["StartingCoins"]);
			StartingMinMultiplier = int.Parse(dataValues["StartingMinMultiplier"]);
			StartingMultiplier = int.Parse(dataValues["StartingMultiplier"]);
			StartingMaxMultiplier = int.Parse(dataValues["StartingMaxMultiplier"]);
			// float.Parse uses the invariant culture, so a value such as "0.5" reads the same
			// on a device whose decimal separator is a comma.
			PickParentOrientation = float.Parse(dataValues["PickParentOrientation"], CultureInfo.InvariantCulture);
			PickHomeRotation = float.Parse(dataValues["PickHomeRotation"], CultureInfo.InvariantCulture);
			PickOscillationSpeed = float.Parse(dataValues["PickOscillationSpeed"], CultureInfo.InvariantCulture);
			PickResetSpeed = float.Parse(dataValues["PickResetSpeed"], CultureInfo.InvariantCulture);
			MinStartingRotation = float.Parse(dataValues["MinStartingRotation"], CultureInfo.InvariantCulture);
			MaxStartingRotation = float.Parse(dataValues["MaxStartingRotation"], CultureInfo.InvariantCulture);
			MinStartingSpinSpeed = float.Parse(dataValues["MinStartingSpinSpeed"], CultureInfo.InvariantCulture);
			MaxStartingSpinSpeed = float.Parse(dataValues["MaxStartingSpinSpeed"], CultureInfo.InvariantCulture);
			MinSpinningDuration = float.Parse(dataValues["MinSpinningDuration"], CultureInfo.InvariantCulture);
			MaxSpinningDuration = float.Parse(dataValues["MaxSpinningDuration"], CultureInfo.InvariantCulture);
			MinStopSpinTime = float.Parse(dataValues["MinStopSpinTime"], CultureInfo.InvariantCulture);
			MaxStopSpinTime = float.Parse(dataValues["MaxStopSpinTime"], CultureInfo.InvariantCulture);
			// The "Wedges" key holds the server form of the wedges. That array is kept, and it
			// also sets the length of the runtime Wedges array built next.
			WedgesFromServer = JsonWrapper.DeserializeObject<WedgeRouletteGameFromServerModel[]>(dataValues["Wedges"]);
			Wedges = new WedgeRouletteGameModel[WedgesFromServer.Length];
			for(int count = 0; count < Wedges.Length; count ++)
			{
				Wedges[count] = new WedgeRouletteGameModel();
				// Each runtime wedge copies its server counterpart at the same index. Its sprite
				// and landing sound arrive through callbacks, so they may still be unset when
				// SetData returns.
				Wedges[count].LoadDependentData(utility, gameResources, WedgesFromServer[count]);
			}
			Volume = float.Parse(dataValues["Volume"], CultureInfo.InvariantCulture);
		}
	}
}
