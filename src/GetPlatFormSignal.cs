/*
 * Payload-free signal; dispatching it only notifies its listeners or bound commands.
 */
using strange.extensions.signal.impl;

public class GetPlatFormSignal : Signal
{
}
