/*
 * View the login mediator reads settings from; SetPlayerId writes the given id into the shared
 * Settings.PlayerId.
 */
using System;
using Obnerex;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Obsolete("Depreciated, use account service instead")]
public class ObnerexReciever : View
{
	/// <summary>
	/// When set, the mediator deletes the saved login keys before it checks login status.
	/// </summary>
	public bool ClearPlayerPrefsAtStart;

    public float LoginTimeOut = 15;

	public void SetPlayerId(string playerId)
    {
        Settings.PlayerId = playerId;
    }

    public void SetServerEndpoint(string endpoint)
    {
        
    }

    void Awake()
    {
    }

}
