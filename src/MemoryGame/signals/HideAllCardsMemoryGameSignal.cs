/*
 * Payload-free signal; card mediators flip their cards face down on it.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class HideAllCardsMemoryGameSignal : Signal
	{
	}
}
