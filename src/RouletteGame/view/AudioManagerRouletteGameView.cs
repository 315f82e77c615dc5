/*
 * Plays clips on AudioSource channels, one pending request per channel. Play cancels any waiting
 * request on that channel and starts a coroutine. That coroutine plays the clip at once if the
 * channel is idle. Otherwise it turns looping off so the current clip ends, waits for it, then
 * plays the new clip. The channel's own looping flag is saved while it is switched off, and it is
 * put back either when the wait ends or when Play or Stop cancels the wait.
 */
namespace RouletteGame.view
{
	using strange.extensions.mediation.impl;
	using UnityEngine;

	using System.Collections;
	using System.Collections.Generic;

	using RouletteGame.model;

	/// Manages audio clip for all audio source components
	public class AudioManagerRouletteGameView : View
	{
		[Tooltip("the audio channel that will play the music")] public AudioSource BGMChannel;
		[Tooltip("the audio channel that will play all the sound effects")] public AudioSource SFXChannel;
		/// <summary>
		/// Maps each channel to its latest PlayClipNext coroutine, so a new Play or Stop can cancel
		/// it.
		/// </summary>
		private Dictionary<AudioSource, Coroutine> _handles = new Dictionary<AudioSource, Coroutine>();
		/// <summary>
		/// Holds each channel's looping flag only while a coroutine has turned looping off, so a
		/// cancelled wait can still restore it.
		/// </summary>
		private Dictionary<AudioSource, bool> _savedLooping = new Dictionary<AudioSource, bool>();

		public void Play(AudioSource channel, AudioClip clip, RouletteGame.model.ModelRouletteGameSettings Settings)
		{
			Coroutine handle = null;
			if (_handles.TryGetValue(channel, out handle) && handle != null)
			{
				StopCoroutine(handle);
				// A cancelled coroutine never reaches its own restore step, so looping is restored
				// here before the new request starts.
				RestoreLooping(channel);
			}

			_handles[channel] = StartCoroutine(PlayClipNext(channel, clip,Settings));
		}

		public void Stop(AudioSource channel)
		{
			Coroutine handle = null;
			if (_handles.TryGetValue(channel, out handle) && handle != null)
			{
				StopCoroutine(handle);
				RestoreLooping(channel);
			}

			channel.Stop();
		}

		private void RestoreLooping(AudioSource channel)
		{
			bool looping;
			if (_savedLooping.TryGetValue(channel, out looping))
			{
				channel.loop = looping;
				_savedLooping.Remove(channel);
			}
		}

		private IEnumerator PlayClipNext(AudioSource channel, AudioClip clip, ModelRouletteGameSettings Settings)
		{
			// A channel with no clip, or one that is not playing, starts the new clip at once
			// without touching the looping flag.
			if (channel.clip == null || !channel.isPlaying)
			{
				channel.clip = clip;
				channel.volume = Settings.Volume;
				channel.Play();
				yield break;
			}

			bool wasLooping = channel.loop;
			_savedLooping[channel] = wasLooping;
			// With looping off, the current clip plays to its end and stops, which lets the wait
			// loop below finish.
			channel.loop = false;

			while (channel.isPlaying)
			{
				// The volume follows Settings.Volume on every frame of the wait, so a volume
				// change shows up while the old clip finishes.
				channel.volume = Settings.Volume;
				yield return null;
			}

			channel.loop = wasLooping;
			_savedLooping.Remove(channel);
			channel.volume = Settings.Volume;
			channel.clip = clip;

			// A null clip leaves the channel stopped with no clip, which lets a caller queue
			// silence after the current clip.
			if (clip != null)
				channel.Play();
		}
	}
}
