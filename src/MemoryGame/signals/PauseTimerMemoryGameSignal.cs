/*
 * Carries true to pause the timer view and false to resume it.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class PauseTimerMemoryGameSignal : Signal<bool>
	{
	}
}
