/*
 * Wraps PlayFab client API calls as Strange commands that all follow one pattern. Each sends its
 * injected request and calls Retain so the command outlives Execute while the call is pending. On
 * success it calls Release and then dispatches the result on the injected response signal. Errors
 * go to PlayFabErrorHandler.HandlePlayFabError instead of the response signal, and the trailing
 * null is the call's custom data argument.
 */
using PlayFab.ClientModels;
using strange.extensions.command.impl;
using UnityEngine;

/// <summary>
/// Fetches a Photon authentication token rather than logging in, using the same retain, call,
/// release and dispatch steps.
/// </summary>
public class GetPhotonAuthenticationTokenCommand : Command
{

	[Inject]
	public GetPhotonAuthenticationTokenResponseSignal ResponseSignal { get; set; }

	[Inject]
	public GetPhotonAuthenticationTokenRequest Request  { get; set; }

	public override void Execute()
	{
		// Without Retain, Strange would release the command as soon as Execute returns, before the
		// asynchronous callback runs.
		Retain();
		PlayFab.PlayFabClientAPI.GetPhotonAuthenticationToken(Request, result => {
			// Release runs before Dispatch, so listeners see the command already finished.
			Release();
			ResponseSignal.Dispatch(result);
			}, PlayFabErrorHandler.HandlePlayFabError, null);

	}
}

/// <summary>
/// Handles Android device login. LoginToPlayFabCommand dispatches this request type with device id,
/// model, OS and CreateAccount set.
/// </summary>
public class LoginWithAndroidDeviceIDCommand : Command
{

	[Inject]
	public LoginWithAndroidDeviceIDResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithAndroidDeviceIDRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.LoginWithAndroidDeviceID(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Handles custom-id login, which is the request type LoginToPlayFabCommand sends in its LinkCustom
/// and default cases.
/// </summary>
public class LoginWithCustomIDCommand : Command
{

	[Inject]
	public LoginWithCustomIDResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithCustomIDRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		Debug.Log("LoginWithCustomIDCommand");
		PlayFab.PlayFabClientAPI.LoginWithCustomID(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		},PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Handles email and password login. No case in LoginToPlayFabCommand builds this request type.
/// </summary>
public class LoginWithEmailAddressCommand : Command
{

	[Inject]
	public LoginWithEmailAddressResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithEmailAddressRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.LoginWithEmailAddress(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Handles Facebook login. LoginToPlayFabCommand fills the access token from
/// PlayFabDataStore.FBAccessToken.
/// </summary>
public class LoginWithFacebookCommand : Command
{

	[Inject]
	public LoginWithFacebookResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithFacebookRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.LoginWithFacebook(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Handles Game Center login, keyed by GameCenterPlayerId from the data store.
/// </summary>
public class LoginWithGameCenterCommand : Command
{

	[Inject]
	public LoginWithGameCenterResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithGameCenterRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.LoginWithGameCenter(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Handles Google login, using GooglePublisherId and the saved GoogleTicket as the access token.
/// </summary>
public class LoginWithGoogleAccountCommand : Command
{

	[Inject]
	public LoginWithGoogleAccountResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithGoogleAccountRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.LoginWithGoogleAccount(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Handles iOS device login, mirroring the Android command with DeviceId, DeviceModel and OS
/// fields.
/// </summary>
public class LoginWithIOSDeviceIDCommand : Command
{

	[Inject]
	public LoginWithIOSDeviceIDResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithIOSDeviceIDRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.LoginWithIOSDeviceID(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Handles Kongregate login, which needs both KongregateId and the auth ticket loaded from
/// preferences.
/// </summary>
public class LoginWithKongregateCommand : Command
{

	[Inject]
	public LoginWithKongregateResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithKongregateRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.LoginWithKongregate(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Handles username and password login. As with email, no LoginToPlayFabCommand case builds this
/// request.
/// </summary>
public class LoginWithPlayFabCommand : Command
{

	[Inject]
	public LoginWithPlayFabResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithPlayFabRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.LoginWithPlayFab(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Handles Steam login with the SteamTicket copied from preferences by GetLinkTypeCommand.
/// </summary>
public class LoginWithSteamCommand : Command
{

	[Inject]
	public LoginWithSteamResponseSignal ResponseSignal { get; set; }

	[Inject]
	public LoginWithSteamRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.LoginWithSteam(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);
		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Creates a new PlayFab user account from the request instead of logging into an existing one.
/// </summary>
public class RegisterPlayFabUserCommand : Command
{

	[Inject]
	public RegisterPlayFabUserResponseSignal ResponseSignal { get; set; }

	[Inject]
	public RegisterPlayFabUserRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.RegisterPlayFabUser(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);

		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}

/// <summary>
/// Adds username and password credentials to the account of the current session.
/// </summary>
public class AddUsernamePasswordCommand : Command
{

	[Inject]
	public AddUsernamePasswordResponseSignal ResponseSignal { get; set; }

	[Inject]
	public AddUsernamePasswordRequest Request { get; set; }

	public override void Execute()
	{
		Retain();
		PlayFab.PlayFabClientAPI.AddUsernamePassword(Request, result => {
			Release();
			ResponseSignal.Dispatch(result);

		}, PlayFabErrorHandler.HandlePlayFabError, null);
	}
}
