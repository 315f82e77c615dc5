/*
 * Payload-free signal; card mediators destroy their card objects when it fires.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class CloseMemoryGameSignal : Signal
	{
	}
}
