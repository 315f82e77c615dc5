using PlayFab.ClientModels;
using System;
using UnityEngine;

public class LoginHelper
    {
        /// <summary>
        /// Copies the id and ticket from a login result and sets when the session counts as
        /// expired.
        /// </summary>
        public static void LoginLogic(PlayFabDataStore playFabDataStore, LoginResult result)
        {
            playFabDataStore.PlayFabId = result.PlayFabId;
            playFabDataStore.SessionTicket = result.SessionTicket;

            //Session ticket expires in 24 hours, so create our own expiration time code here with a 1 hour buffer
            if (PlayerPrefs.HasKey("PlayFabSessionExpires"))
            {
                // Parse throws if the stored text is not a valid date.
                DateTime expire = DateTime.Parse(PlayerPrefs.GetString("PlayFabSessionExpires"));
                playFabDataStore.SessionExpires = expire;
            }

            else
                playFabDataStore.SessionExpires = DateTime.Now.AddHours(23);
        }
    }
