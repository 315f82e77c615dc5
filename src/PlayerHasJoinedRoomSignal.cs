/*
 * Declares a signal that passes a PlayerJoinedRoomMessage to its listeners.
 */
using strange.extensions.signal.impl;
using UnityEngine.Networking;

public class PlayerHasJoinedRoomSignal : Signal<PlayerJoinedRoomMessage>
{
}
