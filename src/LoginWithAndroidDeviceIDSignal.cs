/*
 * Signal whose dispatch carries a PlayFab Android device ID login request.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class LoginWithAndroidDeviceIDSignal: Signal<LoginWithAndroidDeviceIDRequest>{}
