using UnityEngine;
using UnityEngine.Events;

namespace Zalvelix.AudioServices
{
    /// <summary>Per-channel volume and mute, and a listener told the id of a channel that changed.</summary>
    public interface IAudioService
    {
        void SetVolume(string channelId, float volume);
        void SetVolume(float volume);
        float GetVolume(string channelId);
        float GetVolume();
        void SetMute(string channelId, bool mute);
        void SetMute(bool mute);
        bool GetMute(string channelId);
        bool GetMute();
        void AddAudioChannelListener(UnityAction<string> call);
        void RemoveAudioChannelListener(UnityAction<string> call);
    }

    /// <summary>One static clip per channel.</summary>
    public interface IStaticAudioService
    {
        void PlayStaticClip(string channelId, string clipId);
        void PauseStaticClip(string channelId);
        void StopStaticClip(string channelId);
        bool IsStaticClipPlaying(string channelId);
    }

    /// <summary>One-shot clips on pooled sources.</summary>
    public interface IPooledAudioService
    {
        AudioSource PlayPooledClip(string channelId, string clipId);
    }

    /// <summary>A queue of clips per channel.</summary>
    public interface IQueuedAudioService
    {
        void EnqueueClip(string channelId, string clipId);
        void DequeueClip(string channelId);
        void ClearClipQueue(string channelId);
        void PlayClipQueue(string channelId);
        void PlayClipQueue(string channelId, string clipId);
        void PauseClipQueue(string channelId);
        bool IsClipQueuePlaying(string channelId);
    }

    /// <summary>Clip settings by clip id (null for an unknown id).</summary>
    public interface IAudioData
    {
        AudioClipSettings GetAudioClipData(string audioclipId);
    }

    /// <summary>Channel data by channel id (null for an unknown id).</summary>
    public interface IAudioChannel
    {
        AudioChannelData GetAudioChannel(string channelId);
    }
}
