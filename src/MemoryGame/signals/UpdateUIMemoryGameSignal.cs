/*
 * Payload-free signal; the score mediator refreshes its view from settings.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class UpdateUIMemoryGameSignal : Signal
	{
	}
}
