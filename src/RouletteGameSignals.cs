/*
 * Declares StrangeIoC signal types: one carries a clicked Mole, three carry no data.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class MoleClickedSignal : Signal<Mole>{}

public class OfferWhackAMoleSignal : Signal{}

public class RequestExitWhackAMoleSignal : Signal
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}

public class StartWhackAMoleSignal : Signal {}
