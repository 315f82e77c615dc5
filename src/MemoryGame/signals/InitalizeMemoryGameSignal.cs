/*
 * Signal carrying no payload, built on the Strange Signal base type.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class InitalizeMemoryGameSignal : Signal
	{
	}
}
