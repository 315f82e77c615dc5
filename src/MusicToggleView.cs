/*
 * Pairs a mute Toggle with the audio channel id it controls.
 */
using strange.extensions.mediation.impl;
using UnityEngine.UI;

public class MusicToggleView : View {
	public Toggle muteToggle;
	public string channelId = "Music";

}
