/*
 * Signal whose dispatch carries a PlayFab email address login request.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class LoginWithEmailAddressSignal: Signal<LoginWithEmailAddressRequest>{}
