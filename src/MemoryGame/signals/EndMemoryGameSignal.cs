/*
 * Dispatched by a bad card, the last good pair, or expired time.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class EndMemoryGameSignal : Signal
	{
	}
}
