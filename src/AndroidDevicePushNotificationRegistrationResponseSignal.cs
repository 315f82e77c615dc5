/*
 * Strange signal that carries the Android push registration result to listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class AndroidDevicePushNotificationRegistrationResponseSignal
	: Signal<AndroidDevicePushNotificationRegistrationResult>
{}
