/*
 * Payload-free signal; dispatching it only notifies its listeners or bound commands.
 */
using Zalvelix.Extensions;
using PlayFab;
using RSG;
using strange.extensions.signal.impl;

public class GetLinkTypeSignal : Signal
{
}
