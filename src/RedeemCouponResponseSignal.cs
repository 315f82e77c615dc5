/*
 * Strange signal that carries a PlayFab RedeemCouponResult to its listeners.
 */
using PlayFab.ClientModels;
using strange.extensions.signal.impl;

public class RedeemCouponResponseSignal
	: Signal<RedeemCouponResult>
{}
