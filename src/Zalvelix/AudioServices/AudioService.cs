/*
 * Plays audio on named channels in three ways: one replaceable static clip per channel, a
 * per-channel queue played clip after clip, and one-shot clips on pooled AudioSources. Public
 * methods look up the channel's ChannelSource by id, attach this component as coroutine runner
 * along with the channel's AudioChannelData, and delegate; unknown ids are ignored or answer false
 * or null. Every playback runs as a coroutine that reapplies clip volume times channel volume, and
 * channel mute, each frame, so channel changes take effect while sounds play. Channel volume and
 * mute persist through the preferences asset, are restored in Awake, and each change is announced
 * with the channel id through a string event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using ValraRia.Extensions;
using ValraRia.Utilities;
using ValraRia.Events;
using ValraRia.Attributes;
using ValraRia.Collections;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Seed.Context;
using strange.extensions.context.impl;
using RSG;
using Firebase.Extensions;


namespace Zalvelix.AudioServices
{
	public class AudioService : MonoBehaviour, IAudioData, IAudioChannel, IAudioService,
		IStaticAudioService, IPooledAudioService, IQueuedAudioService
	{
        /// <summary>
        /// Tracked per ChannelSource for static and queue playback; Pause lets the pause methods
        /// toggle, and Stop tells the playing routines to leave their loops.
        /// </summary>
        public enum PauseState { Stop, Play, Pause }

        [SerializeField]
        private AudioServiceChannelData m_channels;

        [SerializeField]
        private AudioServiceAudioData m_audioClips;

        [SerializeField]
        private AudioServicePreferencesData m_audioPreferences;

        [SerializeField]
        private Transform m_audioPoolTransform;

        /// <summary>
        /// Maps a channel id to its pair of AudioSources; an id absent here makes every per-channel
        /// call a no-op.
        /// </summary>
        [SerializeField]
        private ChannelSourceDictionary m_sourceChannels = new ChannelSourceDictionary();

        /// <summary>
        /// Raised with the channel id after SetVolume or SetMute changes and stores that channel's
        /// setting.
        /// </summary>
        [SerializeField]
        private StringEvent m_onAudioChannelUpdated = new StringEvent();

        [System.Serializable]
        public class ChannelSourceDictionary : SerializableDictionary<string, ChannelSource>
        {
            public ChannelSourceDictionary():base("Key", "Value", "New Key") { }
        }

        [System.Serializable]
        public class ChannelSource
        {
            public MonoBehaviour runner { get; set; }
            public AudioChannelData channelData { get; set; }

            [SerializeField]
            private AudioSource m_staticAudiosource;
            [SerializeField]
            private AudioSource m_queueAudiosource;

            [SerializeField, ReadOnly]
            private PauseState m_staticPauseState = PauseState.Stop;
            [SerializeField, ReadOnly]
            private PauseState m_queuePauseState = PauseState.Stop;

            /// <summary>
            /// Handles are kept so that a new play call can restart the running routine and
            /// StopStaticClip can stop it.
            /// </summary>
            private Coroutine m_staticHandle;
            private Coroutine m_QueueHandle;
            private Queue<AudioClipSettings> m_clipQueue = new Queue<AudioClipSettings>();

            public void PlayStaticClip(AudioClipSettings clipData)
            {
                if(!runner) { return; }

                // Restarting through the stored handle means a new static clip replaces any clip
                // still running on this channel rather than overlapping it.
                runner.RestartCoroutine(StaticPlayingRoutine(clipData), ref m_staticHandle);
            }

            public void PauseStaticClip()
            {
                if (!m_staticAudiosource) { return; }

                // Works as a toggle: Play becomes Pause, Pause becomes Play via UnPause, and Stop
                // stays Stop.
                switch (m_staticPauseState)
                {
                    case PauseState.Stop:
                        m_staticPauseState = PauseState.Stop;
                        break;
                    case PauseState.Play:
                        // A Play state whose source has already finished is stale, so it is
                        // corrected to Stop instead of pausing silence.
                        if(!m_staticAudiosource.isPlaying)
                        {
                            m_staticPauseState = PauseState.Stop;
                        }
                        else
                        {
                            m_staticAudiosource.Pause();
                            m_staticPauseState = PauseState.Pause;
                        }
                        break;
                    case PauseState.Pause:
                        m_staticAudiosource.UnPause();
                        m_staticPauseState = PauseState.Play;
                        break;
                    default:
                        break;
                }
            }

            public void StopStaticClip()
            {
                // The state is reset before the null check, so it ends at Stop even when no source
                // is assigned.
                m_staticPauseState = PauseState.Stop;
                if (!m_staticAudiosource) 
                {
                    return;
                }

                m_staticAudiosource.Stop();
                if(!runner) { return; }

                // Stopping the coroutine as well keeps it from reapplying volume or changing the
                // state afterwards.
                runner.TryStopCoroutine(ref m_staticHandle);
            }

            public bool IsStaticClipPlaying()
            {
                if (!m_staticAudiosource) { return false; }

                return m_staticAudiosource.isPlaying;
            }

            public void EnqueueClip(AudioClipSettings clipData)
            {
                if (!m_queueAudiosource) { return; }

                // Null clip data, as returned for an unknown clip id, is dropped rather than
                // queued.
                if (clipData == null) { return; }

                // Enqueuing does not start playback; PlayClipQueue does that.
                m_clipQueue.Enqueue(clipData);
            }

            public void DequeueClip()
            {
                if (!m_queueAudiosource) { return; }
                if (!m_queueAudiosource.clip) { return; }

                // Jumping to the clip's end makes QueuePlayingRoutine's inner condition (time <
                // length) fail at its next check, so it moves on to the next queued clip; nothing
                // is removed from the queue here.
                m_queueAudiosource.time = m_queueAudiosource.clip.length;
            }

            public void ClearClipQueue()
            {
                // Setting Stop makes a running QueuePlayingRoutine break out of both of its loops
                // on its next frame.
                m_queuePauseState = PauseState.Stop;
                m_clipQueue.Clear();
            }

            public void PlayClipQueue()
            {
                if (!m_queueAudiosource) { return; }
                if (!runner) { return; }

                // Restarting discards any running queue routine, and a clip it already dequeued is
                // not put back.
                runner.RestartCoroutine(QueuePlayingRoutine(), ref m_QueueHandle);
            }

            public void PauseClipQueue()
            {
                if (!m_queueAudiosource) { return; }

                switch (m_queuePauseState)
                {
                    case PauseState.Stop:
                        m_queuePauseState = PauseState.Stop;
                        break;
                    case PauseState.Play:
                        // Not playing while in Play happens, for example, in the one-frame gap
                        // between clips; if clips remain, the current one is skipped and the queue
                        // pauses, otherwise the state becomes Stop.
                        if (!m_queueAudiosource.isPlaying)
                        {
                            if (m_clipQueue.Count < 1)
                            {
                                m_queuePauseState = PauseState.Stop;
                            }
                            else
                            {
                                DequeueClip();
                                m_queueAudiosource.Pause();
                                m_queuePauseState = PauseState.Pause;
                            }   
                        }
                        else
                        {
                            m_queueAudiosource.Pause();
                            m_queuePauseState = PauseState.Pause;
                        }
                        
                        break;
                    case PauseState.Pause:
                        m_queueAudiosource.UnPause();
                        m_queuePauseState = PauseState.Play;
                        break;
                    default:
                        break;
                }
            }

            public bool IsClipQueuePlaying()
            {
                if (!m_queueAudiosource) { return false; }

                return m_queueAudiosource.isPlaying;
            }

            private IEnumerator StaticPlayingRoutine(AudioClipSettings clipData)
            {
                // These early exits leave the state untouched, so a missing source, clip data or
                // clip starts nothing.
                if (!m_staticAudiosource) { yield break; }

                if (clipData == null) { yield break; }

                var clip = clipData.GetRandomClip();

                if (!clip) { yield break; }

                // The loop runs until the source time reaches the clip length. With loop on, time
                // wraps back, so it runs until Stop is set. While paused, time stops and the state
                // is Pause, so the loop just waits.
                var targetTime = clip.length;
                var clipVolume = clipData.volumeRange.Random;

                m_staticAudiosource.clip = clip;
                m_staticAudiosource.pitch = clipData.pitchRange.Random;
                m_staticAudiosource.loop = clipData.loop;
                m_staticAudiosource.Play();
                m_staticPauseState = PauseState.Play;

                while (m_staticAudiosource.time < targetTime)
                {
                    if (channelData != null)
                    {
                        // This is recomputed every frame; for example, clip volume 0.8 with
                        // channel volume 0.5 plays at 0.4, and a later channel change shows on the
                        // next frame.
                        m_staticAudiosource.volume = clipVolume * channelData.ChannelVolume;
                        m_staticAudiosource.mute = channelData.Mute;
                    }
                    else
                    {
                        m_staticAudiosource.volume = clipVolume;
                        m_staticAudiosource.mute = false;
                    }

                    if(m_staticPauseState == PauseState.Stop)
                    {
                        m_staticAudiosource.Stop();
                        break;
                    }

                    yield return null;
                }

                // Reached both on a natural end and after Stop, leaving the source stopped and the
                // state at Stop.
                m_staticAudiosource.Stop();
                m_staticPauseState = PauseState.Stop;
            }

            private IEnumerator QueuePlayingRoutine()
            {
                if (!m_queueAudiosource) { yield break; }

                // Plays queued clips first-in first-out until the queue is empty; Count is checked
                // on each pass, so clips enqueued while it runs are picked up.
                while (m_clipQueue.Count > 0)
                {
                    var clipData = m_clipQueue.Dequeue();

                    // Null entries and entries with no clip are skipped without waiting a frame.
                    if (clipData == null) { continue; }

                    var clip = clipData.GetRandomClip();

                    if (!clip) { continue; }

                    var targetTime = clip.length;
                    var clipVolume = clipData.volumeRange.Random;

                    m_queueAudiosource.clip = clip;
                    m_queueAudiosource.pitch = clipData.pitchRange.Random;
                    m_queueAudiosource.Play();
                    m_queuePauseState = PauseState.Play;

                    while (m_queueAudiosource.time < targetTime)
                    {
                        if (channelData != null)
                        {
                            m_queueAudiosource.volume = clipVolume * channelData.ChannelVolume;
                            m_queueAudiosource.mute = channelData.Mute;
                        }
                        else
                        {
                            m_queueAudiosource.volume = clipVolume;
                            m_queueAudiosource.mute = false;
                        }

                        if (m_queuePauseState == PauseState.Stop)
                        {
                            break;
                        }

                        yield return null;
                    }

                    // A Stop seen inside the inner loop also ends the outer loop.
                    if (m_queuePauseState == PauseState.Stop)
                    {
                        break;
                    }

                    // A one-frame gap between clips; during it the source is not playing, a case
                    // PauseClipQueue handles.
                    yield return null;
                }

                // Any clips still queued after a Stop are discarded.
                m_clipQueue.Clear();

                m_queueAudiosource.Stop();
                m_queuePauseState = PauseState.Stop;
            }
        }

        /// <summary>
        /// AudioSources reused by PlayPooledClip; the pool grows only when every entry is busy.
        /// </summary>
        private List<AudioSource> m__audioSourcePool = new List<AudioSource>();
        /// <summary>
        /// Stores the last monitor coroutine per pooled source, so reusing a source restarts its
        /// routine instead of running two on it.
        /// </summary>
        private Dictionary<AudioSource, Coroutine> m_poolHandles = new Dictionary<AudioSource, Coroutine>();

        
        /// <summary>
        /// Each channel starts from its stored volume and mute, so they outlive a restart.
        /// </summary>
        private void Awake()
        {
            foreach (var channelId in m_sourceChannels.Keys)
            {
                var channel = GetAudioChannel(channelId);
                // Without the preferences asset there are no stored values, so the channel keeps
                // its own settings.
                if (channel == null || !m_audioPreferences) { continue; }
                channel.Mute = GetMute(channelId);
                // Only a non-negative stored volume is applied; a negative reading leaves the
                // channel's configured volume in place.
                if (GetVolume(channelId) >= 0) { channel.ChannelVolume = GetVolume(channelId); }
            }
        }

        public AudioClipSettings GetAudioClipData(string audioclipId)
        {
            if (!m_audioClips) { return null; };

            return m_audioClips.GetAudioClipData(audioclipId);
        }

        public AudioChannelData GetAudioChannel(string channelId)
        {
            if (!m_channels) { return null; }

            return m_channels.GetAudioChannel(channelId);
        }

		public void PlayStaticClip(string channelId, string clipId)
		{
            var source = GetChannelSource(channelId);
            if(source == null) { return; }
            
            // channelData is refreshed on every call, so the routine reads the channel asset
            // currently registered.
            source.channelData = GetAudioChannel(channelId);
            source.runner = this;
            source.PlayStaticClip(GetAudioClipData(clipId));
        }

		public void PauseStaticClip(string channelId)
		{
            var source = GetChannelSource(channelId);
            if (source == null) { return; }
            
            source.PauseStaticClip();
        }

		public void StopStaticClip(string channelId)
		{
            var source = GetChannelSource(channelId);
            if (source == null) { return; }
            
            source.StopStaticClip();
        }

		public bool IsStaticClipPlaying(string channelId)
		{
            var source = GetChannelSource(channelId);
            if (source == null) { return false; }

            return source.IsStaticClipPlaying();
        }

		public AudioSource PlayPooledClip(string channelId, string clipId)
		{
            Coroutine handle = null;

            var source = GetChannelSource(channelId);
            var clipData = GetAudioClipData(clipId);

            if(clipData == null) { return null; }
            if(source == null) { return null; }

            // The returned source lets the caller inspect or control the one-shot; once it stops
            // playing, GetPooledSource can hand it out again.
            var target = GetPooledSource();

            source.channelData = GetAudioChannel(channelId);

            m_poolHandles.TryGetValue(target, out handle);

            // The monitor only applies volume and mute until the clip ends; it does not stop the
            // source afterwards.
            this.RestartCoroutine(MonitorPooledSourceRoutine(target, source.channelData, clipData), ref handle);

            m_poolHandles[target] = handle;

            return target;
        }

        private IEnumerator MonitorPooledSourceRoutine(AudioSource source, AudioChannelData channel, AudioClipSettings clipData)
        {
            // clipData is non-null here because PlayPooledClip returns early for null.
            var clip = clipData.GetRandomClip();

            if (!clip) { yield break; }

            var clipVolume = clipData.volumeRange.Random;
            var targetTime = clip.length;

            source.clip = clip;
            source.pitch = clipData.pitchRange.Random;
            source.Play();

            while (source.time < targetTime)
            {
                if (channel != null)
                {
                    source.volume = clipVolume * channel.ChannelVolume;
                    source.mute = channel.Mute;
                }
                else
                {
                    source.volume = clipVolume;
                    source.mute = false;
                }

                yield return null;
            }
        }

        public void EnqueueClip(string channelId, string clipId)
        {
            var source = GetChannelSource(channelId);
            if (source == null) { return; }

            source.EnqueueClip(GetAudioClipData(clipId));
        }

        public void DequeueClip(string channelId)
        {
            var source = GetChannelSource(channelId);
            if (source == null) { return; }

            source.DequeueClip();
        }

        public void ClearClipQueue(string channelId)
        {
            var source = GetChannelSource(channelId);
            if (source == null) { return; }

            source.ClearClipQueue();
        }

        public void PlayClipQueue(string channelId)
        {
            var source = GetChannelSource(channelId);
            if (source == null) { return; }

            source.channelData = GetAudioChannel(channelId);
            source.runner = this;
            source.PlayClipQueue();
        }

        public void PlayClipQueue(string channelId, string clipId)
        {
            var source = GetChannelSource(channelId);
            if (source == null) { return; }

            source.channelData = GetAudioChannel(channelId);
            source.runner = this;
            // Enqueues first, then restarts the queue routine, so the new clip plays after any
            // clips already waiting.
            source.EnqueueClip(GetAudioClipData(clipId));
            source.PlayClipQueue();
        }

        public void PauseClipQueue(string channelId)
        {
            var source = GetChannelSource(channelId);
            if (source == null) { return; }

            source.PauseClipQueue();
        }

        public bool IsClipQueuePlaying(string channelId)
        {
            var source = GetChannelSource(channelId);
            if (source == null) { return false; }

            return source.IsClipQueuePlaying();
        }

        public void SetVolume(string channelId, float volume)
        {
            if (!m_audioPreferences) { return; }

            var channel = GetAudioChannel(channelId);

            if (channel == null) { return; }

            channel.ChannelVolume = volume;

            // The key is "<channelId>_Volume"; for example, channel "Music" is stored under
            // "Music_Volume", the same key GetVolume and Awake read.
            var key = string.Format("{0}_Volume", channelId);

            m_audioPreferences.SetValue(key, volume);

            // Reached only when both the preferences asset and the channel exist, because the
            // earlier returns skip the event.
            m_onAudioChannelUpdated.Invoke(channelId);
        }

        public void SetVolume(float volume)
        {
            // Master volume reaches AudioListener even without preferences; only storing it needs
            // the asset.
            AudioListener.volume = volume;

            if (!m_audioPreferences) { return; };

            m_audioPreferences.masterVolume = volume;
        }

        public float GetVolume(string channelId)
        {
            // Without preferences the defaults are volume 1 here and mute false in GetMute.
            if(!m_audioPreferences) { return 1; }

            var key = string.Format("{0}_Volume", channelId);
            var result = m_audioPreferences.GetValue(key);

            return result;
        }

        public float GetVolume()
        {
            return AudioListener.volume;
        }

        public void SetMute(string channelId, bool mute)
        {
            if (!m_audioPreferences) { return; }

            var channel = GetAudioChannel(channelId);

            if (channel == null) { return; }

            channel.Mute = mute;

            var key = string.Format("{0}_Mute", channelId);
            // Mute is stored as 1 or 0; GetMute treats any stored value above float.Epsilon as
            // muted.
            var result = mute ? 1 : 0;

            m_audioPreferences.SetValue(key, result);

            m_onAudioChannelUpdated.Invoke(channelId);
        }

        public void SetMute(bool mute)
        {
            // Master mute uses AudioListener.pause, which halts all audio rather than zeroing its
            // volume; GetMute() reads the same flag back.
            AudioListener.pause = mute;

            if (!m_audioPreferences) { return; };

            m_audioPreferences.mute = mute;
        }

        public bool GetMute(string channelId)
        {
            if (!m_audioPreferences) { return false; }

            var key = string.Format("{0}_Mute", channelId);
            var result = m_audioPreferences.GetValue(key) > float.Epsilon;

            return result;
        }

        public bool GetMute()
        {
            return AudioListener.pause;
        }

        public void AddAudioChannelListener(UnityAction<string> call)
        {
            m_onAudioChannelUpdated.AddListener(call);
        }
        public void RemoveAudioChannelListener(UnityAction<string> call)
        {
            m_onAudioChannelUpdated.RemoveListener(call);
        }

        private ChannelSource GetChannelSource(string channelId)
        {
            ChannelSource source = null;

            // A missing id yields null, which every public per-channel method treats as a no-op.
            if (m_sourceChannels.TryGetValue(channelId, out source))
            {
                return source;
            }

            return null;
        }

        private AudioSource GetPooledSource()
        {
            // Returns null when this component has been destroyed; the pool transform falls back
            // to this component's own transform.
            if(!this) { return null; }
            if(!m_audioPoolTransform) { m_audioPoolTransform = this.transform; }

            AudioSource target = null;

            // Destroyed entries are replaced in place, and the first idle entry is reused. For
            // example, [playing, idle] returns index 1, while [playing, playing] adds a third
            // source.
            for (int i = 0; i < m__audioSourcePool.Count; i++)
            {
                if(!m__audioSourcePool[i])
                {
                    target = m_audioPoolTransform.gameObject.AddComponent<AudioSource>();
                    target.loop = false;
                    m__audioSourcePool[i] = target;
                    break;
                }

                if (!m__audioSourcePool[i].isPlaying)
                {
                    target = m__audioSourcePool[i];
                    break;
                }
            }

            if (!target)
            {
                // When no entry is free, a new non-looping source is added to this GameObject and
                // appended to the pool.
                target = this.gameObject.AddComponent<AudioSource>();
                target.loop = false;
                m__audioSourcePool.Add(target);
            }

            return target;
        }
    }
}
