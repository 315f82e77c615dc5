/*
 * Payload-free signal; card mediators flip their cards face up on it.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace MemoryGame.signals
{
	public class ShowAllCardsMemoryGameSignal : Signal
	{
	}
}
