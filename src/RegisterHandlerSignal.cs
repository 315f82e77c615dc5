/*
 * Carries a message type id and its handler to RegisterHandlerCommand.
 */
using strange.extensions.signal.impl;
using UnityEngine.Networking;

public class RegisterHandlerSignal : Signal <short,NetworkMessageDelegate>
{
}
