/*
 * Strange signal that carries a RegisterForIOSPushNotificationResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class RegisterForIOSPushNotificationResponseSignal
	: Signal<RegisterForIOSPushNotificationResult>
{}
