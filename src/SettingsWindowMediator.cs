/*
 * Drives the settings window. It wires the close, audio, help, rating and quit buttons, keeps
 * three sound toggles in step with the audio service's Noise, Music and Crowd channels, and shows
 * the app version. OnShow copies each channel's mute state into its toggle. A channel listener,
 * registered in OnRegister and removed in OnRemove, updates the toggles when the service reports a
 * change. The help button hands over to the help window, whose Close reopens this one.
 */
using Zalvelix.AudioServices;
using strange.extensions.injector.api;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsWindowMediator : LobbyWindowMediator {

	private const string AndroidRatingURI = "http://play.google.com/store/apps/details?id={0}";
	private const string iOSRatingURI = "itms://itunes.apple.com/us/app/apple-store/{0}?mt=8";

	[Inject] public SettingsWindowView View { get; set; }
	[Inject] public HideWindowSignal HideWindowSignal { get; set; }
	[Inject] public AudioService AudioService { get; set; }
	[Inject] public ShowWindowSignal ShowWindowSignal { get; set; }
	[Inject] public AccountService AccountService { get; set; }

	private string url;

	private void Start()
	{
		// The {0} placeholder becomes Application.bundleIdentifier. Until Unity calls Start, url
		// stays null.
		url =  AndroidRatingURI.Replace("{0}", Application.bundleIdentifier);
	}

	public override void OnRegister()
	{
		View.CloseButton.onClick.AddListener(Close);
		View.ModalButton.onClick.AddListener(Close);
		View.AudioButton.onClick.AddListener(AudioButtonOnClick);
		View.MusicButton.onClick.AddListener(MusicButtonOnClick);
		View.CrowdButton.onClick.AddListener(CrowdButtonOnClick);
		View.HelpButton.onClick.AddListener(HelpButtonOnClick);
		View.RatingButton.onClick.AddListener(RatingButtonOnClick);
		View.QuitButton.onClick.AddListener(QuitButtonOnClick);

		AudioService.AddAudioChannelListener(OnAudioChannelUpdated);

		base.OnRegister();
	}

	public override void OnRemove()
	{
		View.CloseButton.onClick.RemoveListener(Close);
		View.ModalButton.onClick.RemoveListener(Close);
		View.AudioButton.onClick.RemoveListener(AudioButtonOnClick);
		View.MusicButton.onClick.RemoveListener(MusicButtonOnClick);
		View.CrowdButton.onClick.RemoveListener(CrowdButtonOnClick);
		View.HelpButton.onClick.RemoveListener(HelpButtonOnClick);
		View.RatingButton.onClick.RemoveListener(RatingButtonOnClick);
		View.QuitButton.onClick.RemoveListener(QuitButtonOnClick);

		AudioService.RemoveAudioChannelListener(OnAudioChannelUpdated);

		base.OnRemove();
	}

	public override void OnShow()
	{
		// A toggle is on when its channel is not muted. The Noise channel backs the toggle named
		// Audio.
		View.AudioToggle.isOn = !AudioService.GetMute("Noise");
		View.MusicToggle.isOn = !AudioService.GetMute("Music");
		View.CrowdToggle.isOn = !AudioService.GetMute("Crowd");
		View.VersionText.text = string.Format("v{0}", AccountService.AppVersion);
		base.OnShow();
	}

	protected override void Close()
	{
		base.Close();
		HideWindowSignal.Dispatch("SettingsWindow");
	}

	/// <summary>
	/// The audio service calls this with a channel id. Any id other than the three handled leaves
	/// every toggle unchanged.
	/// </summary>
	private void OnAudioChannelUpdated(string channelId)
	{
		var channel = AudioService.GetAudioChannel(channelId);
		switch(channelId)
		{
			case "Music":
				View.MusicToggle.isOn = !channel.Mute;
				break;
			case "Noise":
				View.AudioToggle.isOn = !channel.Mute;
				break;
			case "Crowd":
				View.CrowdToggle.isOn = !channel.Mute;
				break;
		}
	}

	private void AudioButtonOnClick()
	{
		// The toggle's current isOn value is passed straight through as the channel's mute flag.
		AudioService.SetMute("Noise", View.AudioToggle.isOn);
	}

	private void MusicButtonOnClick()
	{
		AudioService.SetMute("Music", View.MusicToggle.isOn);
	}

	private void CrowdButtonOnClick()
	{
		AudioService.SetMute("Crowd", View.CrowdToggle.isOn);
	}

	private void QuitButtonOnClick()
	{
		Application.Quit();
	}

	private void OnMuteMusic(bool muted)
	{
		View.MusicToggle.isOn = !muted;
	}

	private void OnMuteAudio(bool muted)
	{
		View.AudioToggle.isOn = !muted;
	}

	private void OnMuteCrowd(bool muted)
	{
		View.CrowdToggle.isOn = !muted;
	}

	private void HelpButtonOnClick()
	{
		// ActiveWindow is cleared before the help window is requested. The help window's Close
		// dispatches SettingsWindow to bring this one back.
		ActiveWindow = false;
		ShowWindowSignal.Dispatch("HelpWindow");
	}

	private void RatingButtonOnClick()
	{
		// url is null if Start has not run, and then only a warning is logged.
		if (!string.IsNullOrEmpty(url))
		{
			Application.OpenURL(url);
		}
		else
		{
			Debug.LogWarning("Unable to open URL, invalid OS");
		}
	}

}
