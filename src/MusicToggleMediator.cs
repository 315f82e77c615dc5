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
		AudioService.AddAudioChannelListener(WhenAudioChannelUpdated);
		View.muteToggle.onValueChanged.RemoveListener(OnToggle);
		base.OnRemove();
	}

	private void OnToggle(bool muted)
	{
		AudioService.SetMute(View.channelId, muted);
	}

	/// <summary>
	/// Removes the toggle's event while setting isOn, so the change is not sent back to SetMute as
	/// if the player had made it.
	/// </summary>
	private void WhenAudioChannelUpdated(string channelId)
	{
		if(channelId != View.channelId)
		{
			return;
		}
		var defEvent = View.muteToggle.onValueChanged;
		View.muteToggle.onValueChanged = null;
		View.muteToggle.isOn = AudioService.GetMute(View.channelId);
		View.muteToggle.onValueChanged = defEvent;
	}
}
