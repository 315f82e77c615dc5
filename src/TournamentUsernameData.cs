/*
 * Serializable wrapper holding a single username string.
 */
using UnityEngine;
using System;


[Serializable]
public class TournamentUsernameData {
	public string Username;
}
