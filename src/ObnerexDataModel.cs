/*
 * Serializable plain class holding an API token and a client ID string.
 */
using Zalvelix.Extensions;
using System;
using UnityEngine;
using ValraRia.Just;

[Serializable]
public class ObnerexDataModel
{ 
    public string ApiToken;
    public string ClientID;

    public void SetData()
    {
    }
}
