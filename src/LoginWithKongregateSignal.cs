/*
 * Signal whose dispatch carries a PlayFab Kongregate login request.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class LoginWithKongregateSignal: Signal<LoginWithKongregateRequest>{}
