using Zalvelix.AudioServices;
using strange.extensions.mediation.impl;

public class MusicToggleMediator : Mediator {

	[Inject]
	public MusicToggleView View { get; set; }

	[Inject]
	public IAudioService AudioService { get; set; }

	/// <summary>
	/// Syncs the toggle with the current mute state as soon as the view registers.
	/// </summary>
	public override void OnRegister()
	{
		View.muteToggle.onValueChanged.AddListener(OnToggle);
		AudioService.AddAudioChannelListener(WhenAudioChannelUpdated);
		WhenAudioChannelUpdated(View.channelId);
		base.OnRegister();
	}

	public override void OnRemove()
	{
		View.muteToggle.onValueChanged.AddListener(OnToggle);
		AudioService.RemoveAudioChannelListener(WhenAudioChannelUpdated);
		View.muteToggle.onValueChanged.RemoveListener(OnToggle);
		base.OnRemove();
	}

	private void OnToggle(bool muted)
	{
		AudioService.SetMute(View.channelId, muted);
	}

	/// <summary>
	/// Removes the toggle's listener while setting isOn, so the change is not sent back to SetMute as
	/// if the player had made it.
	/// </summary>
	private void WhenAudioChannelUpdated(string channelId)
	{
		if(channelId != View.channelId)
		{
			return;
		}
		View.muteToggle.onValueChanged.RemoveListener(OnToggle);
		View.muteToggle.isOn = AudioService.GetMute(View.channelId);
		View.muteToggle.onValueChanged.AddListener(OnToggle);
	}
}
