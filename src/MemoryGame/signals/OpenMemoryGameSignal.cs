/*
 * Payload-free opening signal; card mediators destroy their cards when it fires.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class OpenMemoryGameSignal : Signal
	{
	}
}
