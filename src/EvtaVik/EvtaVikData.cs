/*
 * Holds one float setting filled from a string dictionary.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace EvtaVik
{
    public class EvtaVikData : MonoBehaviour
    {
        public float SyncTime;


        public void SetData( Dictionary<string, string> dataValues)
        {
            // The invariant culture parses "2.5" as 2.5 whatever the device locale; a missing key
            // or non-numeric text throws.
            SyncTime = float.Parse(dataValues["LeaderboardSyncTime"], CultureInfo.InvariantCulture);
        }
    }
}
