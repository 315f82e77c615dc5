/*
 * Two payload-free signals, one reporting unreachable internet, one requesting a retry.
 */
using Zalvelix;
using strange.extensions.signal.impl;

public class InternetUnreachableSignal: Signal{}

public class RetryInterntConnectivitySignal: Signal{}
