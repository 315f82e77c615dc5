/*
 * Signal whose dispatch carries a PlayFab Google account login request.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class LoginWithGoogleAccountSignal: Signal<LoginWithGoogleAccountRequest>{}
