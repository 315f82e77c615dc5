/*
 * Signal whose dispatch carries a PlayFab custom ID login request.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class LoginWithCustomIDSignal: Signal<LoginWithCustomIDRequest>{}
