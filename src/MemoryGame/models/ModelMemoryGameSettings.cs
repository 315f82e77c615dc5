/*
 * Holds what the memory game reads and writes: tuning values and asset references set in the
 * inspector, end-screen text and audio channel references, and per-round state such as moves,
 * streaks and coins. Because the context binds one instance for injection, every injected member
 * sees the same values. SetData can overwrite the timing, description, reward, volume, pair-count
 * and card-library values from a string dictionary after the object exists; audio, sprites,
 * rotations, the title and scene references keep their inspector values.
 */
using UnityEngine;
using PlayFab.Json;
using UnityEngine.UI;

namespace MemoryGame.models
{
	public class ModelMemoryGameSettings : MonoBehaviour, IMiniGameSettings {
		[Header("Game Settings")]

		[Tooltip("how long the game lasts")]
		public float GameDuration;

		public string GameDescription;

		[SerializeField]
		string m_MiniGameTitle = "MemoryCardGame";

		[Tooltip("Designated rewards for the mini-games")]
		public MiniGameRewardBucket[] MiniGameRewardBuckets;

		/// <summary>
		/// The dealer waits PreShowDuration after the last card is enabled, raises its show event,
		/// waits PostShowDuration, then raises its hide event.
		/// </summary>
		[Tooltip("how long to wait after Dealing before showing all cards")]
		public float PreShowDuration;
		[Tooltip("how long to wait after showing all cards before hiding them all")]
		public float PostShowDuration;
		/// <summary>
		/// Range limits only the inspector field; SetData assigns whatever the data holds, so
		/// CheckPairTime, VolumeModifier, DealTime and FlipDuration can arrive outside these
		/// bounds.
		/// </summary>
		[Tooltip("How long to wait while matching before returing control")][Range(.1f,10f)]
		public float CheckPairTime = .5f;

		[Tooltip("The Volume of all the audio in the mini-game")][Range(0f,1f)]
		public float VolumeModifier;

		[Header("Splash Screen Settings")]
		[Tooltip("The duration of the Splash screen's fading?")]
		public float SplashFadeSpeed;
		[Tooltip("How long does it wait before fading towards from the splash screen?")]
		public float SplashPreFadeDuration;
		[Tooltip("How long does it wait after fading away from the splash screen before it should run it's callback?")]
		public float SplashPostFadeDuration;

		[Tooltip("A reference to the text component listing how many coins were earned in the game")]
		public Text EndTextCoinsCollected;

		[Tooltip("A reference to the text component showing current multipler at game's end")]
		public Text EndTextBonusEarned;

		[Tooltip("A reference to the text component showing the best multiplier streak")]
		public Text EndTextHighestBonus;

		[Tooltip("A reference to the text component showing how many moves were taken")]
		public Text EndTextMoves;

		[Header("Dealer Settings")]
		[Tooltip("which layout Group to use to deal the deck to")]
		public views.CardLayoutGroup LayoutGroup;

		/// <summary>
		/// The dealer deactivates this prefab before cloning it, so each clone starts inactive and
		/// its Awake runs only after CardProperties is set and it is parented into LayoutGroup.
		/// </summary>
		[Tooltip("The Prefab with the components the card needs")]
		public GameObject CardPrefab;

		[Tooltip("All cards the deal will possibly deal out in the mini-game")]
		public CardMemoryGameModel[] Library;

		[Tooltip("The number of good pairs to deal out this game")]
		public int GoodPairCount = 6;

		[Tooltip("The number of bad card pairs to deal out this game")]
		public int BadPairCount = 2;

		/// <summary>
		/// The dealer divides this by the deck size for its pause between cards: 0.2 s over 16
		/// cards gives 0.0125 s each, and an empty deck uses zero.
		/// </summary>
		[Tooltip("how many seconds to deal each card, higher values = slower")][Range(0f,16f)]
		public float DealTime = .2f;

		/// <summary>
		/// The card view turns this into a speed of 2 / FlipDuration, so each half of a flip takes
		/// FlipDuration / 2; zero skips the animation and swaps the sprite at once.
		/// </summary>
		[Tooltip("How many seconds it takes to flip a card")][Range(0f,4f)]
		public float FlipDuration = .2f;
		/// <summary>
		/// A flip turns the face from CardFlatRotation to CardClosedRotation, swaps the sprite
		/// while edge-on, then turns back; the shadow moves between CardFlatRotation and
		/// ShadowClosedRotation instead.
		/// </summary>
		[Tooltip("Home orientation for cards that are flipping")]
		public Vector3 CardFlatRotation = new Vector3 (0f, 0f, 0f);
		[Tooltip("What angle cards will rotate to for mid-flip")]
		public Vector3 CardClosedRotation = new Vector3 (0f, 90f, 0f);
		[Tooltip("Separate rotation from Cards, shadows should rotate to a different angle to preserve their illusion")]
		public Vector3 ShadowClosedRotation = new Vector3 (0f, 80f, 0f);
		[Tooltip("all the possible back motiffs for the card deck")]
		public Sprite[] SpriteCardsBack;
		[Header("Card Settings")]
		[Tooltip("current sprite all cards will be using for their backs (updates in-game)")]
		public Sprite BackSprite;

		[Header("Audio Music Channel")]
		[Tooltip("The channel assigned to handle the Music")]
		public AudioSource MusicChannel;
		[Tooltip("current background music to play")]
		public AudioClip AudioMusic;

		[Header("Audio Game Channel")]
		[Tooltip("The channel assigned to handle the Overall Memory Game's sounds")]
		public AudioSource GameChannel;
		[Tooltip("The Audio Cue that plays when the game window is opened")]
		public AudioClip AudioGameOpen;
		[Tooltip("The Audio Cue that plays when the game starts (when the timer starts)")]
		public AudioClip AudioGameStart;
		[Tooltip("The sound cue when the game ends (win or lose). when the end results screen will pop up")]
		public AudioClip AudioGameEnd;
		[Tooltip("The sound cue to play as the game closes")]
		public AudioClip AudioGameClose;
		[Tooltip("the sound of when you mismatch a card")]
		public AudioClip AudioGameMismatchCard;
		[Tooltip("the sound of when you match a card")]
		public AudioClip AudioGameMatchedCard;
		[Tooltip("the sound you get when you pick a bad card")]
		public AudioClip AudioGameBadCard;

		[Header("Audio Card Channel (Parallel)")]
		[Tooltip("the click sound when the user clicks on a card")]
		public AudioClip AudioCardClick;
		[Tooltip("the sound cue to play as a Card is dealt out")]
		public AudioClip AudioCardSpawn;
		[Tooltip("the sound of the card being flipped")]
		public AudioClip AudioCardFlip;

		public mediators.CardMemoryGameMediator LastCard { get; set; }
		/// <summary>
		/// HideInInspector only hides these round-state fields from the inspector; as public fields
		/// they stay serialized.
		/// </summary>
		[HideInInspector][Tooltip("is Input currently being ignored?")]
		public bool DisableControls;
		[HideInInspector][Tooltip("The total amount of moves made")]
		public int TotalMoves;
		[Tooltip("leftover Matches needed")][HideInInspector]
		public int GoodPairsLeft;
		[Tooltip("The current bonus streak for comboing matches")][HideInInspector]
		public int BestBonusStreak;
		[HideInInspector][Tooltip("The current bonus streak for comboing matches")]
		public int CurrentBonusStreak;
		[Tooltip("The current amount of coins accumulated")][HideInInspector]
		public int CurrentCoins;

		// Full Populate via serialized JSON variables
		public void SetData(
			strange.extensions.injector.api.IInjectionBinder injector,
			System.Collections.Generic.Dictionary<string, string> dataValues)
		{
			// Needed because cards contain Sprites too!
			SlotGameResources resources = injector.GetInstance<SlotGameResources>();

			// Populate the Settings post instanciation
			GameDuration 		= float.Parse(dataValues["GameDuration"], System.Globalization.CultureInfo.InvariantCulture);
			GameDescription 	= dataValues["GameDescription"];
			MiniGameRewardBuckets = JsonWrapper.DeserializeObject<MiniGameRewardBucket[]>(dataValues["MiniGameRewardBuckets"]);

			// Each key must exist and hold a number written with '.' as the decimal separator,
			// which InvariantCulture keeps true on any device locale; a missing key or bad text
			// throws midway, leaving the fields assigned before it already changed.
			PreShowDuration 	= float.Parse(dataValues["PreShowDuration"], System.Globalization.CultureInfo.InvariantCulture);
			PostShowDuration 	= float.Parse(dataValues["PostShowDuration"], System.Globalization.CultureInfo.InvariantCulture);
			CheckPairTime 		= float.Parse(dataValues["CheckPairTime"], System.Globalization.CultureInfo.InvariantCulture);
			VolumeModifier 		= float.Parse(dataValues["VolumeModifier"], System.Globalization.CultureInfo.InvariantCulture);
			SplashFadeSpeed 		= float.Parse(dataValues["SplashFadeSpeed"], System.Globalization.CultureInfo.InvariantCulture);
			SplashPreFadeDuration 	= float.Parse(dataValues["SplashPreFadeDuration"], System.Globalization.CultureInfo.InvariantCulture);
			SplashPostFadeDuration 	= float.Parse(dataValues["SplashPostFadeDuration"], System.Globalization.CultureInfo.InvariantCulture);

			DealTime 		= float.Parse(dataValues["DealTime"], System.Globalization.CultureInfo.InvariantCulture);
			GoodPairCount 	= int.Parse(dataValues["GoodPairCount"]);
			BadPairCount 	= int.Parse(dataValues["BadPairCount"]);
			FlipDuration 	= float.Parse(dataValues["FlipDuration"], System.Globalization.CultureInfo.InvariantCulture);
			Library = JsonWrapper.DeserializeObject<CardMemoryGameModel[]>(dataValues["Library"]);
			// Library is replaced wholesale by the JSON, so every entry gets SetSprite with the
			// resources fetched at the start before any card uses it.
			for (int i = 0; i < Library.Length; i++) Library[i].SetSprite(resources);
		}

		public string MiniGameTitle {
			get { return m_MiniGameTitle; }
			set { m_MiniGameTitle = value; }
		}
	}
}
