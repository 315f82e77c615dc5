/*
 * Payload-free signal; card mediators unlock their views when it fires.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class EnableControlMemoryGameSignal : Signal
	{
	}
}
