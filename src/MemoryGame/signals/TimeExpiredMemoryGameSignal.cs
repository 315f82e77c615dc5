/*
 * Dispatched by the timer mediator when its view reports time up.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class TimeExpiredMemoryGameSignal : Signal
	{
	}
}
