/*
 * Payload-free signal; card mediators lock their views when it fires.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class DisableControlMemoryGameSignal : Signal
	{
	}
}
