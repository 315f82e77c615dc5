/*
 * Stores per-clip audio settings in a serialized, id-keyed dictionary on an asset created from the
 * editor menu, and answers clip lookups for AudioService.
 */
using UnityEngine;
using ValraRia.Collections;

namespace Zalvelix.AudioServices
{
	[CreateAssetMenu(fileName = "Audio Service Config", menuName = "ScriptableObject Asset/ZalveLix/Audio Service/Configuration")]
	public class AudioServiceAudioData : ScriptableObject, IAudioData
	{
        [System.Serializable]
        public class AudioClipDictionary : SerializableDictionary<string, AudioClipSettings>
        {
            public AudioClipDictionary() : base("Key", "Value", "New Key") { }
        }

        [SerializeField]
        private AudioClipDictionary audioClipData = new AudioClipDictionary();

        /// <summary>
        /// An unknown id yields null, which AudioService treats as nothing to play or enqueue.
        /// </summary>
        public AudioClipSettings GetAudioClipData(string audioclipId)
        {
            AudioClipSettings result = null;

            audioClipData.TryGetValue(audioclipId, out result);

            return result;
        }
	}
}
