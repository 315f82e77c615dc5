/*
 * Holds a single flag saying whether a username was accepted.
 */
using UnityEngine;
using PlayFab.Json;
using PlayFab.SharedModels;
using PlayFab;
using PlayFab.ClientModels;

public class UsernameValidationResult {
	public bool UsernameAccepted;
}
