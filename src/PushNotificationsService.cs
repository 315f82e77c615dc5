/*
 * Collects a Firebase push token, stores it in PlayFab user data and forwards incoming Firebase
 * messages to subscribers of a static event. The token and the PlayFab login can arrive in either
 * order. If either the token or PlayFabDataStore.PlayFabId is still empty, RegisterForPush starts
 * a coroutine that polls each frame and calls it again once both exist. BindComponents has to run
 * before tokens or messages can be received, and UnbindComponents reverses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Messaging;
using PlayFab;
using PlayFab.ClientModels;

public class PushNotificationsService : MonoBehaviour
{
    public string pushToken;
    public string lastMsg;
    /// <summary>
    /// Non-null only while WaitForToken is running; it keeps a second RegisterForPush call from
    /// starting another wait.
    /// </summary>
    private Coroutine _waitForToken;

    public delegate void MessageReceivedEvent(string a_title, string a_body);
    /// <summary>
    /// The event is static, so every subscriber hears messages from any instance; it is null when
    /// nobody subscribes, hence the null checks before raising it.
    /// </summary>
    public static event MessageReceivedEvent OnMessageReceivedEvent;


    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }

    public void BindComponents()
    {
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    public void UnbindComponents()
    {
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        if (_waitForToken != null)
        {
            StopCoroutine(_waitForToken);
            _waitForToken = null;
        }
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("_Devtester Token received");
        this.pushToken = token.Token;
    }

    public void RegisterForPush()
    {
        if (string.IsNullOrEmpty(this.pushToken) || string.IsNullOrEmpty(PlayFabDataStore.PlayFabId))
        {
            if (_waitForToken != null)
            {
                return;
            }
            _waitForToken = StartCoroutine(WaitForToken());
            return;
        }
        Debug.Log("_Devtester RegisterForPush");

        // Stores the token under the user-data key APKPushToken for the logged-in PlayFab player.
        UpdateUserDataRequest r = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string> {
                { "APKPushToken", this.pushToken }
            }
        };
        PlayFabClientAPI.UpdateUserData(r, OnRegEndpointSuccessResult, OnPfFail, null);
    }

    private IEnumerator WaitForToken()
    {
        Debug.Log("Waiting for end point registration");
        while(string.IsNullOrEmpty(this.pushToken) || string.IsNullOrEmpty(PlayFabDataStore.PlayFabId))
        {
            yield return null;
        }
        // The field is cleared first so that a later RegisterForPush that again finds a value
        // missing can start a fresh wait.
        _waitForToken = null;
        RegisterForPush();
    }

    private void OnRegEndpointSuccessResult(UpdateUserDataResult result)
    {
        Debug.Log("_Devtester android Push Registration Successful");
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
        // This is a workaround so we can support cross-platform push
        if (e.Message.Data != null)
        {
            Debug.Log("Devtester e.Message.Data...");
            // Each data entry raises the event separately, with the fixed title "Notification" and
            // the entry's value as body; a message with two data entries plus a notification block
            // raises it three times.
            foreach (KeyValuePair<string, string> pair in e.Message.Data)
            {
                Debug.Log("PlayFab data element: " + pair.Key + "," + pair.Value);
                if (OnMessageReceivedEvent != null)
                {
                    OnMessageReceivedEvent("Notification", pair.Value);
                }
            }
        }

        if (e.Message.Notification != null)
        {
            Debug.Log("Devtester Notification:" + e.Message.Notification.Title);
            Debug.Log("Devtester Message:" + e.Message.Notification.Body);
            if (OnMessageReceivedEvent != null)
            {
                OnMessageReceivedEvent(e.Message.Notification.Title, e.Message.Notification.Body);
            }
        }
    }

    private void OnPfFail(PlayFabError error)
    {
        Debug.Log("_Devtester api error: " + error.GenerateErrorReport());
    }
}
