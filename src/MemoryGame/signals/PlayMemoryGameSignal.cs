/*
 * Payload-free signal dispatched when the start splash closes.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class PlayMemoryGameSignal : Signal
	{
	}
}
