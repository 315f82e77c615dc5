/*
 * Carries the built deck list from the play command to the dealer.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using MemoryGame.models;


namespace MemoryGame.signals
{
	public class DealOutCardsMemoryGameSignal : Signal<List<CardMemoryGameModel>>
    {
	}

}
