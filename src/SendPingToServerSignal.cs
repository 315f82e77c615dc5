/*
 * Signal that dispatches a bool together with a PingKeepAliveMessage.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class SendPingToServerSignal : Signal<bool, PingKeepAliveMessage>{}
