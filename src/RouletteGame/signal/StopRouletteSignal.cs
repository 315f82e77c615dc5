/*
 * Raised by the quit button; it shortens a running spin while controls are disabled.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace RouletteGame.signal
{
	public class StopRouletteSignal : Signal
	{
	}
}
