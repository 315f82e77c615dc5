/*
 * Signal whose dispatch carries a PlayFab Photon authentication token request.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class GetPhotonAuthenticationTokenSignal: Signal<GetPhotonAuthenticationTokenRequest>{}
