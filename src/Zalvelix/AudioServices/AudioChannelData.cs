/*
 * Serializable per-channel audio setting holding a mute flag and a volume, defaulting to unmuted
 * at 100, exposed through plain get/set properties.
 */
namespace Zalvelix.AudioServices {
    [System.Serializable]
    public class AudioChannelData {

        [UnityEngine.SerializeField]
        private bool m_mute;

        [UnityEngine.SerializeField]
        private float m_channelVolume = 100;

        public bool Mute { get { return this.m_mute; } set { this.m_mute = value; } }

        public float ChannelVolume { get { return this.m_channelVolume; } set { this.m_channelVolume = value; } }
    }
}
