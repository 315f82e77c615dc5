/*
 * Signal whose dispatch carries a PlayFab Facebook login request.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class LoginWithFacebookSignal: Signal<LoginWithFacebookRequest>{}
