/*
 * A MonoBehaviour that only carries two inspector strings, an API token and a client ID.
 */
using UnityEngine;
using System;
using ValraRia.Just;


[Obsolete("No longer needed, the settings have been merged into ObnerexContextPlugin")]
public class ObnerexData : MonoBehaviour 
{
    public string ApiToken;
    public string ClientID;

    public void SetData()
    {
    }
}
