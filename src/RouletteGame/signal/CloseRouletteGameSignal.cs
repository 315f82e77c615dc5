/*
 * Parameterless signal dispatched by the end screen's close delegate.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
	public class CloseRouletteGameSignal : Signal
	{
		public CloseRouletteGameSignal()
		{
		}
	}
}
