/*
 * Carries the flipped card's mediator and whether it is now face up.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using MemoryGame.mediators;


namespace MemoryGame.signals
{
	public class MatchCardsMemoryGameSignal : Signal<CardMemoryGameMediator, bool>
	{
	}
}
