/*
 * Drives one memory card: a click flips it with a two-phase rotation of face and shadow that swaps
 * the sprite at the edge-on midpoint, and raises OnCardFlipped when a click-started flip ends face
 * up. Clicks, FlipUp and FlipDown stop the coroutine held in _theFlippingHandle before starting
 * another. Sounds go through the card's AudioSource via PlayClipNext, and Settings supplies
 * timings, rotations, sprites and clips, so it must be set before any click or flip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using MemoryGame.models;
using MemoryGame.mediators;

namespace MemoryGame.views {
	public class CardMemoryGameView : strange.extensions.mediation.impl.View,
		IPointerClickHandler
	{
		// the UIs for the Card Game itself, vars
		public Image Face;
		public Image Shadow;
		public ScaleUpDownAnimation ScaleUpDownAnimation;

		// Props to be populated from Dealer on CreateCardPairs
		public CardMemoryGameModel CardProperties;

		// keeping track of it all, vars
		public bool Locked, Matched = false;
		public class Delegator : UnityEvent {}
		/// <summary>
		/// Invoked only from FlipCard, so FlipUp and FlipDown never raise it.
		/// </summary>
		public Delegator OnCardFlipped = new Delegator();
		[SerializeField] bool _isFaceUp;
		Coroutine _theFlippingHandle = null;
		AudioSource _audioSource;

		public ModelMemoryGameSettings Settings
			{ get; set;}
		public AudioSource AudioSource {get{return _audioSource;}}

		public bool IsFaceUp {
			get {return _isFaceUp;}
			private set {_isFaceUp = value;}
		}

		/// <summary>
		/// Each half of a flip advances its lerp by FlipSpeed per second: FlipDuration 0.2 gives
		/// 10, so each half takes 0.1 s; zero or less gives 0, which skips both animation loops.
		/// </summary>
		float FlipSpeed {get {return (Settings.FlipDuration > 0f ? 2f / Settings.FlipDuration : 0);}}

		protected void Awake() {
			Matched = false;
			_theFlippingHandle = null;
			_audioSource = GetComponent<AudioSource>();
		}

		/// <summary>
		/// Locked cards ignore clicks entirely; matched cards still play the click sound but never
		/// flip.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) {
			if (Locked) return;
			StartCoroutine(PlayClipNext(Settings.AudioCardClick));
			if (Matched) return;

			if (_theFlippingHandle != null) StopCoroutine(_theFlippingHandle);
			_theFlippingHandle = StartCoroutine(FlipCard());

		}
		/// <summary>
		/// Flip sets IsFaceUp before animating, so after waiting here IsFaceUp reports the side
		/// just flipped to.
		/// </summary>
		IEnumerator FlipCard() {	
			yield return IsFaceUp ? StartCoroutine(Flip(false)) : StartCoroutine(Flip(true));
			if (IsFaceUp) OnCardFlipped.Invoke();

		}

		/// <summary>
		/// Removes this view from the nearest parent context, or from the first context created
		/// when none is found above it.
		/// </summary>
		protected override void OnDestroy() {
			base.OnDestroy();
			strange.extensions.context.api.IContext context = GetComponentInParent<strange.extensions.context.api.IContext>();
			if (context == null && strange.extensions.context.impl.Context.firstContext != null)
				context = strange.extensions.context.impl.Context.firstContext;
			if (context != null)
				context.RemoveView(this);
		}

		public void FlipUp() {
			if (_isFaceUp) return;
			if (_theFlippingHandle != null) StopCoroutine(_theFlippingHandle);
			_theFlippingHandle = StartCoroutine(Flip(true));
		}

		public void FlipDown() {
			if (!_isFaceUp) return;
			if (_theFlippingHandle != null) StopCoroutine(_theFlippingHandle);
			_theFlippingHandle = StartCoroutine(Flip(false));
		}

		IEnumerator Flip(bool faceUp)
		{
			// Set before the animation, so IsFaceUp shows the target side during the flip and a
			// repeated FlipUp or FlipDown call is ignored.
			_isFaceUp = faceUp;
			float lerpValue = 0;

			Quaternion FaceQuaterion = Face.transform.rotation;
			Quaternion ShadowQuaternion = Shadow.transform.rotation;


			StartCoroutine(PlayClipNext(Settings.AudioCardFlip));

			while (FlipSpeed > 0 && lerpValue < 1)
			{
				lerpValue = Mathf.MoveTowards(lerpValue, 1, FlipSpeed * Time.deltaTime);
				FaceQuaterion.eulerAngles = Vector3.Lerp(
					Settings.CardFlatRotation,
					Settings.CardClosedRotation,
					lerpValue);
				ShadowQuaternion.eulerAngles = Vector3.Lerp(
					Settings.CardFlatRotation,
					Settings.ShadowClosedRotation,
					lerpValue);
					
				Face.transform.rotation = FaceQuaterion;
				Shadow.transform.rotation = ShadowQuaternion;


				yield return null;
			}

			lerpValue = 1f;
			FaceQuaterion.eulerAngles = Settings.CardClosedRotation;
			ShadowQuaternion.eulerAngles = Settings.ShadowClosedRotation;
			// The sprite changes only while the face is edge-on at CardClosedRotation, between the
			// two rotation phases.
			Face.sprite = (faceUp ? CardProperties.FrontSprite : Settings.BackSprite);
			while (FlipSpeed > 0 && lerpValue > 0)
			{
				lerpValue = Mathf.MoveTowards(lerpValue, 0f, FlipSpeed * Time.deltaTime);
				FaceQuaterion.eulerAngles = Vector3.Lerp(
					Settings.CardFlatRotation,
					Settings.CardClosedRotation,
					lerpValue);
				ShadowQuaternion.eulerAngles = Vector3.Lerp(
					Settings.CardFlatRotation,
					Settings.ShadowClosedRotation,
					lerpValue);

				Face.transform.rotation = FaceQuaterion;
				Shadow.transform.rotation = ShadowQuaternion;

				yield return null;
			}


			FaceQuaterion.eulerAngles = Settings.CardFlatRotation;
			ShadowQuaternion.eulerAngles = Settings.CardFlatRotation;
		}

		public IEnumerator PlayClipNext(AudioClip newClip)
		{
			if (_audioSource.clip != null){
				_audioSource.clip = newClip;
				_audioSource.volume = Settings.VolumeModifier;
				_audioSource.Play();
				yield break;
			}

			// Wait until not playing (a clip is playing)
			bool wasLooping = _audioSource.loop;
			_audioSource.loop = false;

			while (_audioSource.isPlaying)
			{
				_audioSource.volume = Settings.VolumeModifier;
				yield return null;
			}

			_audioSource.loop = wasLooping;
			_audioSource.volume = Settings.VolumeModifier;
			_audioSource.clip = newClip;
			_audioSource.Play();
		}

		/// <summary>
		/// Plays the spawn animation and shows or hides face and shadow; IsNull also treats
		/// destroyed Unity objects as missing, and the spawn sound plays only when showing with
		/// Settings present.
		/// </summary>
		public void EnableCard(bool visible)
		{
			CardSpawnAnimation spawner = GetComponent<CardSpawnAnimation>();
			spawner.Play();
			if (!Utilities.IsNull(Face)) Face.enabled = visible;
			if (!Utilities.IsNull(Shadow)) Shadow.enabled = visible;
			if (!Utilities.IsNull(Settings) && visible) StartCoroutine(PlayClipNext(Settings.AudioCardSpawn));
		}
	}
}
