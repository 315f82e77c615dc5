/*
 * Signal whose dispatch carries a PlayFab iOS device ID login request.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class LoginWithIOSDeviceIDSignal: Signal<LoginWithIOSDeviceIDRequest>{}
