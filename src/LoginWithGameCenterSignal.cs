/*
 * Signal whose dispatch carries a PlayFab Game Center login request.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class LoginWithGameCenterSignal: Signal<LoginWithGameCenterRequest>{}
