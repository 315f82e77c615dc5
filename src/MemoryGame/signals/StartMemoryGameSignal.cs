/*
 * Payload-free signal; the timer mediator starts its countdown when it fires.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class StartMemoryGameSignal : Signal
	{
	}
}
