/*
 * Plays and fades out one background music channel. Stop starts a coroutine that lowers the volume
 * to zero over fadeDuration seconds and then stops playback. Play cancels any fade in progress and
 * restores full volume.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace NinjaGame.view
{
	using Object = UnityEngine.Object;

	public class AudioManagerNinjaGameView : View
	{
		[Tooltip("the audio channel that will play the music")]
		public AudioSource BGMChannel;
		Coroutine handle;
		float fadeDuration = 1.0f;
		public void Play()
		{
			BGMChannel.volume = 1f;
			if (handle != null)
				StopCoroutine(handle);
			BGMChannel.Play();
		}
		public void Stop()
		{
			if (handle != null)
				StopCoroutine(handle);
			handle = StartCoroutine(FadeOutMusic());
		}
		System.Collections.IEnumerator FadeOutMusic()
		{
			while (BGMChannel.volume != 0f)
			{
				// The step is deltaTime/fadeDuration, so a fade from volume 1 takes about one
				// second. MoveTowards lands exactly on 0, which lets the loop end.
				BGMChannel.volume = Mathf.MoveTowards(BGMChannel.volume, 0f, Time.deltaTime / fadeDuration);
				yield return null;
			}
			BGMChannel.Stop();
		}
		/// <summary>
		/// DO NOT REMOVE OR RENAME THIS METHOD.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();

			//StrangeIOC context when injected
			if (strange.extensions.context.impl.Context.firstContext != null)
			{
				strange.extensions.context.impl.Context.firstContext.RemoveView(this);
				return;
			}
		}
	}
}
