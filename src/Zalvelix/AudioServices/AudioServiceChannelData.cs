/*
 * ScriptableObject asset mapping channel ids to channel settings through a serializable
 * dictionary, looked up by id.
 */
namespace Zalvelix.AudioServices {
    [UnityEngine.CreateAssetMenu(fileName = "Audio Service Channel", menuName = "ScriptableObject Asset/ZalveLix/Audio Service/Channel")]
    public class AudioServiceChannelData : UnityEngine.ScriptableObject, IAudioChannel {

        [UnityEngine.SerializeField]
        private AudioChannelDictionary AudioChannels = new AudioChannelDictionary();

        [System.Serializable]
        public class AudioChannelDictionary : ValraRia.Collections.SerializableDictionary<string, AudioChannelData> { public AudioChannelDictionary() : base("Key", "Value", "New Key") { } }

        public AudioChannelData GetAudioChannel(string channelId) {
            AudioChannelData audioChannel = null;
            // An unknown id returns null, so callers must handle a missing channel.
            if (AudioChannels.TryGetValue(channelId, out audioChannel))
                return audioChannel;
            return null;
        }

    }
}
