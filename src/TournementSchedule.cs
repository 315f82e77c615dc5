/*
 * Serializable schedule records: a recurring entry per game-play variation with its Every and
 * Increment values, and a single event with its id, variation and start time, kept both as
 * DateTime and as a string.
 */
using UnityEngine;
using PlayFab.ClientModels;
using System;

[Serializable]
public class TournementScheduleEntry {
    public GamePlayVariation Type;
	public int Every;
	public int Increment;
}

[Serializable]
public class TournementEvent {
    public string UUID;
    public GamePlayVariation Type;
    public DateTime StartTime;
    public string StartTimeString;
}
