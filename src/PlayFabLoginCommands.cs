/*
 * Chooses and starts a PlayFab login. GetLinkTypeCommand sets PlayFabDataStore.LinkType from the
 * saved "LinkType" preference, or failing that from the platform, and copies saved provider tokens
 * into the store. LoginToPlayFabCommand then reads LinkType and those fields to build one login
 * request and dispatches it on the matching signal. GetPlatFormCommand is marked obsolete and does
 * nothing.
 */
using PlayFab.ClientModels;
using strange.extensions.command.impl;
using UnityEngine;

[System.Obsolete("Playfab Commands are depreciated, use account service instead")]
	public class LoginToPlayFabCommand : Command
	{
		[Inject]
		public PlayFabDataStore PlayFabDataStore { get; set; }

		[Inject]
		public LoginWithAndroidDeviceIDSignal LoginAndroidSignal { get; set; }

		[Inject]
		public LoginWithIOSDeviceIDSignal LoginIosSignal { get; set; }

		[Inject]
		public LoginWithCustomIDSignal LoginCustomSignal { get; set; }

		[Inject]
		public LoginWithFacebookSignal LoginFacebookSignal { get; set; }

		[Inject]
		public LoginWithKongregateSignal LoginKongregateSignal { get; set; }

		[Inject]
		public LoginWithSteamSignal LoginSteamSignal { get; set; }

		[Inject]
		public LoginWithGoogleAccountSignal LoginGoogleSignal { get; set; }

		[Inject]
		public LoginWithGameCenterSignal LoginGameCenterSignal { get; set; }

		[Inject]
		public LoginWithEmailAddressSignal LoginEmailSignal { get; set; }

		[Inject]
		public LoginWithPlayFabSignal LoginPlayFabSignal { get; set; }

		[Inject]
		public LinkCustomIDSignal LinkWithCustomIdSignal { get; set; }

		public override void Execute()
		{
			// Retain keeps the command from being released when Execute returns.
			Retain();
			// Each case builds one request with TitleId and CreateAccount = true, so an account is
			// created when none exists for those credentials.
			switch(PlayFabDataStore.LinkType)
			{
				// Sends the device id along with the model and OS strings that Unity's SystemInfo
				// reports.
				case LoginLinkType.Android:
					LoginAndroidSignal.Dispatch(new LoginWithAndroidDeviceIDRequest
					{
						AndroidDeviceId = PlayFabDataStore.DeviceId,
						AndroidDevice = SystemInfo.deviceModel,
						CreateAccount = true,
						OS = SystemInfo.operatingSystem,
						TitleId = PlayFabDataStore.TitleId
					});
					break;
				case LoginLinkType.Ios:
					LoginIosSignal.Dispatch(new LoginWithIOSDeviceIDRequest
					{
						DeviceId = PlayFabDataStore.DeviceId,
						DeviceModel = SystemInfo.deviceModel,
						OS = SystemInfo.operatingSystem,
						CreateAccount = true,
						TitleId = PlayFabDataStore.TitleId
					});
					break;
				case LoginLinkType.Facebook:
					LoginFacebookSignal.Dispatch(new LoginWithFacebookRequest
					{
						AccessToken = PlayFabDataStore.FBAccessToken,
						CreateAccount = true,
						TitleId = PlayFabDataStore.TitleId
					});
					break;
				case LoginLinkType.Kongregate:
					LoginKongregateSignal.Dispatch(new LoginWithKongregateRequest
					{
						AuthTicket = PlayFabDataStore.KongAuthTicket,
						KongregateId = PlayFabDataStore.KongregateId,
						CreateAccount = true,
						TitleId = PlayFabDataStore.TitleId
					});
					break;
				case LoginLinkType.Steam:
					LoginSteamSignal.Dispatch(new LoginWithSteamRequest
					{
						SteamTicket = PlayFabDataStore.SteamTicket,
						CreateAccount = true,
						TitleId = PlayFabDataStore.TitleId
					});
					break;
				case LoginLinkType.GameCenter:
					LoginGameCenterSignal.Dispatch(new LoginWithGameCenterRequest
					{
						PlayerId = PlayFabDataStore.GameCenterPlayerId,
						CreateAccount = true,
						TitleId = PlayFabDataStore.TitleId
					});
					break;
				case LoginLinkType.Google:
					LoginGoogleSignal.Dispatch(new LoginWithGoogleAccountRequest
					{
						PublisherId = PlayFabDataStore.GooglePublisherId,
						AccessToken = PlayFabDataStore.GoogleTicket,
						CreateAccount = true,
						TitleId = PlayFabDataStore.TitleId
					});
					break;
				// The one-shot listener is attached to the same signal dispatched next, so it runs
				// during that dispatch and receives the LinkCustomIDRequest itself. The login
				// therefore uses DeviceId as CustomId. Adding the listener after Dispatch would
				// miss this dispatch.
				case LoginLinkType.LinkCustom:
					LinkWithCustomIdSignal.AddOnce(result => {
						LoginCustomSignal.Dispatch(new LoginWithCustomIDRequest
						{
							CustomId = result.CustomId,
							CreateAccount = true,
							TitleId = PlayFabDataStore.TitleId
						});
					});
					LinkWithCustomIdSignal.Dispatch(new LinkCustomIDRequest
					{
						CustomId = PlayFabDataStore.DeviceId
					});
					break;
				// Covers None, Custom and any other value by logging in with DeviceId as the
				// custom id.
				default:
					Debug.Log("Logging In with DeviceID: " + PlayFabDataStore.DeviceId);
					LoginCustomSignal.Dispatch(new LoginWithCustomIDRequest
					{
						CustomId = PlayFabDataStore.DeviceId,
						CreateAccount = true,
						TitleId = PlayFabDataStore.TitleId
					});
					break;
			}
		}
	}

public class GetLinkTypeCommand : Command
    {
        [Inject]
        public PlayFabDataStore PlayFabDataStore { get; set; }

        public override void Execute()
        {
            // Resets LinkType to None first, so a platform other than Desktop, Android or Ios with
            // no saved preference leaves None. LoginToPlayFabCommand handles None as a custom-id
            // login.
            PlayFabDataStore.LinkType = LoginLinkType.None;

            //Try getting link type from Prefs,if not, get it from platform
            if (PlayerPrefs.HasKey("LinkType"))
                PlayFabDataStore.LinkType = (LoginLinkType)PlayerPrefs.GetInt("LinkType");
            else
            {
                // Reached only when no "LinkType" preference exists; otherwise the saved int is
                // cast straight to LoginLinkType.
                switch (PlayFabDataStore.Platform)
                {
                    case PlatformTypes.Desktop:
                        PlayFabDataStore.LinkType = LoginLinkType.Custom;
                        break;
                    case PlatformTypes.Android:
                        PlayFabDataStore.LinkType = LoginLinkType.Android;
                        break;
                    case PlatformTypes.Ios:
                        PlayFabDataStore.LinkType = LoginLinkType.Ios;
                        break;
                }
            }
            // Copies each token only when it is saved, so otherwise the store keeps its earlier
            // value. These tokens feed the Facebook, Kongregate, Steam and Google requests.
            if (PlayerPrefs.HasKey("PlayFab.FBAccessToken"))
                PlayFabDataStore.FBAccessToken = PlayerPrefs.GetString("PlayFab.FBAccessToken");
            if (PlayerPrefs.HasKey("PlayFab.KongAccessToken"))
                PlayFabDataStore.KongAuthTicket = PlayerPrefs.GetString("PlayFab.KongAccessToken");
            if (PlayerPrefs.HasKey("PlayFab.SteamTicket"))
                PlayFabDataStore.SteamTicket = PlayerPrefs.GetString("PlayFab.SteamTicket");
            if (PlayerPrefs.HasKey("PlayFab.GoogleTicket"))
                PlayFabDataStore.GoogleTicket = PlayerPrefs.GetString("PlayFab.GoogleTicket");
        }
    }

[System.Obsolete("Depreciated, use Account Service instead")]
public class GetPlatFormCommand : Command
{
	public override void Execute()
	{
		
	}
}
