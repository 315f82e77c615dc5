/*
 * Holds a name and an integer amount as plain public fields.
 */
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

public class BotInfo
{
    public string Name;
    public int Amount;
}
