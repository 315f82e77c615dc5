/*
 * Drives the tournament join panel, from choosing a display name to getting a seat in a server
 * room. Once startup finishes it loads the account's display name, or asks cloud script to
 * generate one, and the name field enables Join only while a name is present. Join validates the
 * name by cloud script, then either connects straight to the configured host or matchmakes and
 * connects to the returned server after a short delay. After that, the network handlers
 * authenticate, update the display name, request a room and close the panel on success. The
 * _joinClicked and _hasLeft flags are shared by every async step, so closing the panel makes late
 * callbacks stop or disconnect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Internal;
using PlayFab.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using strange.extensions.mediation.impl;

public class TournamentLoginPanelMediator : Mediator
{
    [Inject]
    public TournamentLoginPanelView View { get; set; }
    [Inject]
    public MatchmakeSignal MatchmakeSignal { get; set; }
    [Inject]
    public MatchmakeResponseSignal MatchmakeResponseSignal { get; set; }

    [Inject]
    public NetworkingSettings NetworkingSettings { get; set; }

    [Inject]
    public RegisterHandlerSignal RegisterHandlerSignal { get; set; }

    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }

    [Inject]
    public ConnectClientSignal ConnectClientSignal { get; set; }

    [Inject]
    public TournamentData TournamentData { get; set; }

    [Inject]
    public ShowWindowSignal ShowWindowSignal { get; set; }

    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }

    [Inject]
    public UpdateUserTitleDisplayNameSignal UpdateUserTitleDisplayNameSignal { get; set; }

    [Inject]
    public UpdateUserTitleDisplayNameResponseSignal UpdateUserTitleDisplayNameResponseSignal { get; set; }

    [Inject]
    public PlayerHasJoinedRoomSignal PlayerHasJoinedRoomSignal { get; set; }

    [Inject]
    public StartupFinishedSignal StartupFinishedSignal { get; set; }

    /// <summary>
    /// True while a non-empty name is known; OpenPanel and the name callbacks use it to decide
    /// whether Join is clickable.
    /// </summary>
    private bool _isUsernameEntered;
    private string _username = string.Empty;
    /// <summary>
    /// Ticket from the matchmaking response, sent as the auth ticket when the client is not on a
    /// local network.
    /// </summary>
    private string _matchMakerTicket = string.Empty;
    /// <summary>
    /// Set while a join attempt is in progress: it keeps ConnectingText looping and makes
    /// CloseWithoutJoining disconnect the client.
    /// </summary>
    private bool _joinClicked;
    /// <summary>
    /// Set by ClosePanel and cleared by Join and OpenPanel; the async callbacks check it so a panel
    /// the player has left does not keep joining.
    /// </summary>
    private bool _hasLeft;

    /// <summary>
    /// Handlers are registered per message type on the shared client, so OnRemove must unregister
    /// the same five types.
    /// </summary>
    public override void OnRegister()
    {
        View.JoinButton.onClick.AddListener(JoinClicked);
        View.BackButton.onClick.AddListener(CloseWithoutJoining);
        View.XButton.onClick.AddListener(CloseWithoutJoining);

        NetworkingSettings.Client.RegisterHandler(MsgType.Connect, OnServerConnected);
        NetworkingSettings.Client.RegisterHandler(MsgType.Error, OnConnectionError);
        NetworkingSettings.Client.RegisterHandler(TournamentMessageTypes.OnAuthenticated, OnAuthenticated);
        NetworkingSettings.Client.RegisterHandler(TournamentMessageTypes.PlayerJoinedRoom, OnPlayerJoinedRoom);
        NetworkingSettings.Client.RegisterHandler(TournamentMessageTypes.PlayerAlreadyInRoom, OnPlayerAlreadyInRoom);
        // Keeps _username and the Join button in step with every edit to the name field.
        View.DisplayNameField.onValueChanged.AddListener((value) =>
        {
            // Caps the name at 20 characters; pasting a 25-character name keeps only its first 20.
            if (value.Length > 20)
            {
                value = value.Substring(0, 20);
            }

            View.DisplayNameField.text = value;
            _username = value;
            _isUsernameEntered = !string.IsNullOrEmpty(value);
            if (_isUsernameEntered)
            {
                View.JoinButton.interactable = true;
                View.JoinText.color = View.InteractableColor;
            }
            else
            {
                View.JoinButton.interactable = false;
                View.JoinText.color = View.NONInteractableColor;
            }
        });
        // AddOnce detaches after the first dispatch, so account loading runs once per
        // registration.
        StartupFinishedSignal.AddOnce(OnFinishedLoading);
    }

    public override void OnRemove()
    {
        View.JoinButton.onClick.RemoveListener(JoinClicked);
        View.BackButton.onClick.RemoveListener(CloseWithoutJoining);
        View.XButton.onClick.RemoveListener(CloseWithoutJoining);

        NetworkingSettings.Client.UnregisterHandler(MsgType.Connect);
        NetworkingSettings.Client.UnregisterHandler(MsgType.Error);
        NetworkingSettings.Client.UnregisterHandler(TournamentMessageTypes.OnAuthenticated);
        NetworkingSettings.Client.UnregisterHandler(TournamentMessageTypes.PlayerJoinedRoom);
        NetworkingSettings.Client.UnregisterHandler(TournamentMessageTypes.PlayerAlreadyInRoom);
        // Removes the startup listener in case the mediator goes away before startup finished and
        // AddOnce never fired.
        StartupFinishedSignal.RemoveListener(OnFinishedLoading);
        base.OnRemove();

    }

    private void OnConnectionError(NetworkMessage netmsg)
    {
        ErrorMessage error = netmsg.ReadMessage<ErrorMessage>();
        if (error != null)
        {
            Debug.Log(error.errorCode);
        }
        // A refused or lost connection shows the error on this panel, ready to join again.
        ShowWindowSignal.Dispatch("TournamentLoginWindow");
        // There is no PlayFab error here, so null is passed; ConnectionFailed does not read its
        // argument.
        ConnectionFailed(null);
    }

    /// <summary>
    /// Resets the panel each time it is re-enabled, but skips the reset while View has not yet been
    /// injected.
    /// </summary>
    public void OnEnable()
    {
        if (View != null)
        {
            OpenPanel();
        }
    }

    private void OnFinishedLoading()
    {
        GetAccountInfoRequest request = new GetAccountInfoRequest
        {
            PlayFabId = PlayFabDataStore.PlayFabId
        };
        // An account lookup failure falls back to a generated name, the same as an account without
        // a display name.
        PlayFabClientAPI.GetAccountInfo(request, HandleAccountInfo, error => { GetGeneratedDisplayName(); }, null);
    }

    /// <summary>
    /// Asks cloud script for a fresh name; the reply goes to HandleGeneratedUsername, and cloud
    /// script errors go to the shared PlayFab error handler.
    /// </summary>
    public void GetGeneratedDisplayName()
    {
        if (!View)
        {
            return;
        }

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
        request.FunctionName = "GenerateUsername";
        Dictionary<string, object> param = new Dictionary<string, object>();
        request.FunctionParameter = param;
        request.GeneratePlayStreamEvent = true;
        PlayFabClientAPI.ExecuteCloudScript(request, HandleGeneratedUsername, PlayFabErrorHandler.HandlePlayFabError, null);

        // Join stays disabled until the generated name arrives and HandleGeneratedUsername
        // re-enables it.
        View.JoinButton.interactable = false;
    }

    /// <summary>
    /// Starts the join chain: name validation, then ActuallyJoin, then connect, authenticate and
    /// room request, all driven by callbacks.
    /// </summary>
    public void JoinClicked()
    {
        if (!_isUsernameEntered || string.IsNullOrEmpty(_username))
        {
            View.ErrorText.text = "<color=#B52E13FF>Username Needed.</color>";
            return;
        }

        // Clearing _hasLeft lets the later steps proceed; setting _joinClicked starts the
        // connecting animation loop and makes Back disconnect.
        _hasLeft = false;
        _joinClicked = true;
        View.ErrorText.text = "Connecting...";
        StartCoroutine(ConnectingText());
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest();
        request.FunctionName = "ValidateUsername";
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["Username"] = _username;
        request.FunctionParameter = param;
        request.GeneratePlayStreamEvent = true;
        // An accepted name goes on to ActuallyJoin; a failed call resets the buttons through
        // ConnectionFailed.
        PlayFabClientAPI.ExecuteCloudScript(request, HandleUsernameValidationResult, ConnectionFailed, null);
        View.JoinButton.interactable = false;
        View.JoinText.color = View.NONInteractableColor;
    }

    /// <summary>
    /// Appends a random number to the cloud-script name to make it less likely to clash.
    /// </summary>
    public void HandleGeneratedUsername(ExecuteCloudScriptResult cloudScriptResult)
    {
        if (!View)
        {
            return;
        }

        TournamentUsernameData tournamentUsernameData = JsonWrapper.DeserializeObject<TournamentUsernameData>(cloudScriptResult.FunctionResult.ToString(), PlayFabUtil.ApiSerializerStrategy);
        // Random.Range with int arguments excludes the upper bound, so a base name of "Fox"
        // becomes something from "Fox0" to "Fox998".
        _username = tournamentUsernameData.Username + UnityEngine.Random.Range(0, 999);
        // Tests the base name from cloud script, not the name with the number added, so an empty
        // base name leaves Join disabled.
        _isUsernameEntered = !string.IsNullOrEmpty(tournamentUsernameData.Username);
        if (_isUsernameEntered)
        {
            View.JoinButton.interactable = true;
            View.JoinText.color = View.InteractableColor;

            View.DisplayNameField.text = _username;
        }
        else
        {
            View.JoinButton.interactable = false;
            View.JoinText.color = View.NONInteractableColor;
        }
    }
    /// <summary>
    /// Animates the status text once a second until the join ends (_joinClicked cleared) or the
    /// panel is left.
    /// </summary>
    public IEnumerator ConnectingText()
    {
        while (_joinClicked && !_hasLeft)
        {
            if (_joinClicked)
            {
                // The cast applies before the modulo, so at Time.time 7.4 the value is 7 % 3 = 1
                // and the text becomes "Connecting..".
                int numDots = (int)Time.time % 3;
                string dots = ".";
                if (numDots == 1)
                {
                    dots = "..";
                }
                else if (numDots == 2)
                {
                    dots = "...";
                }
                View.ErrorText.text = "Connecting" + dots;
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// On rejection or a null result it clears _joinClicked, which stops the connecting animation
    /// at its next tick, and makes Join and Back clickable again.
    /// </summary>
    public void HandleUsernameValidationResult(ExecuteCloudScriptResult cloudScriptResult)
    {
        if (!View)
        {
            return;
        }

        Debug.Log("HandleUsernameValidationResult");
        if (cloudScriptResult != null)
        {
            UsernameValidationResult usernameValidationResult = JsonWrapper.DeserializeObject<UsernameValidationResult>(
                cloudScriptResult.FunctionResult.ToString(), PlayFabUtil.ApiSerializerStrategy);
            if (usernameValidationResult.UsernameAccepted)
            {
                ActuallyJoin();
            }
            else
            {
                View.ErrorText.text = "<color=#B52E13FF>Invalid Username, please try again.</color>";
                _joinClicked = false;
                View.JoinButton.interactable = true;
                View.BackButton.interactable = true;
            }
        }
        else
        {
            View.ErrorText.text = "<color=#B52E13FF>Error Validating Username, please try again.</color>";
            _joinClicked = false;
            View.JoinButton.interactable = true;
            View.BackButton.interactable = true;
        }


    }

    /// <summary>
    /// Uses the stored title display name when there is one; with no result or no name it requests
    /// a generated name instead.
    /// </summary>
    public void HandleAccountInfo(GetAccountInfoResult result)
    {
        if (!View)
        {
            return;
        }

        if (result == null || result.AccountInfo.TitleInfo.DisplayName == null)
        {
            GetGeneratedDisplayName();
            return;
        }
        Debug.Log("HandleAccountInfo");

        _username = result.AccountInfo.TitleInfo.DisplayName;
        View.DisplayNameField.text = _username ?? string.Empty;
        _isUsernameEntered = !string.IsNullOrEmpty(_username);
        if (_isUsernameEntered)
        {
            _joinClicked = false;
            View.JoinButton.interactable = true;
            View.JoinText.color = View.InteractableColor;
        }
        else
        {
            View.JoinButton.interactable = false;
            View.JoinText.color = View.NONInteractableColor;
        }
    }

    /// <summary>
    /// Waits before connecting so the matched server has time to start; it uses the Host and Port
    /// stored from the matchmaking response.
    /// </summary>
    private IEnumerator WaitForServerSpinUp(float seconds)
    {

        yield return new WaitForSeconds(seconds);
        ConnectClientSignal.Dispatch(NetworkingSettings.Host, NetworkingSettings.Port);

    }

    /// <summary>
    /// Called after the name is accepted; it returns early if the player closed the panel while
    /// validation was pending.
    /// </summary>
    public void ActuallyJoin()
    {
        Debug.Log("ActuallyJoin");
        if (_hasLeft)
        {
            return;
        }

        // On a local network it skips matchmaking and connects to the configured host and port at
        // once.
        if (NetworkingSettings.IsLocalNetwork)
        {
            ConnectClientSignal.Dispatch(NetworkingSettings.Host, NetworkingSettings.Port);
        }
        else
        {
            // The response listener is attached before the request is sent, so the Matchmake
            // callback's dispatch reaches it.
            MatchmakeResponseSignal.AddOnce(result =>
            {
                Debug.Log("MatchmakeResponseSignal");
                TournamentData.LobbyId = result.LobbyID;
                NetworkingSettings.Host = result.ServerHostname;
                // A response with no port leaves Port at 0.
                NetworkingSettings.Port = result.ServerPort.GetValueOrDefault();
                _matchMakerTicket = result.Ticket;
                Debug.Log("LobbyId" + TournamentData.LobbyId);
                StartCoroutine(WaitForServerSpinUp(2));
            });
            Debug.Log("LobbyId" + TournamentData.LobbyId);
            // Without a stored lobby the request asks for any server; otherwise it names the
            // stored LobbyId so the player returns to that lobby.
            if (string.IsNullOrEmpty(TournamentData.LobbyId))
            {
                Debug.Log("IsNullOrEmpty" + TournamentData.LobbyId);
                MatchmakeRequest matchmakeRequest = new MatchmakeRequest
                {
                    BuildVersion = TournamentData.ServerBuildVersion,
                    Region = TournamentData.ServerRegion,
                    GameMode = TournamentData.GameMode


                };
                // The response goes through MatchmakeResponseSignal rather than being handled
                // here; it is dropped once the view has been destroyed.
                PlayFabClientAPI.Matchmake(matchmakeRequest, result =>
                {
                    if (!View)
                    {
                        return;
                    }

                    MatchmakeResponseSignal.Dispatch(result);
                }, ConnectionFailed, null);
            }
            else
            {
                Debug.Log("LobbyId Other" + TournamentData.LobbyId);
                MatchmakeRequest matchmakeRequest = new MatchmakeRequest
                {
                    BuildVersion = TournamentData.ServerBuildVersion,
                    Region = TournamentData.ServerRegion,
                    GameMode = TournamentData.GameMode,
                    LobbyId = TournamentData.LobbyId

                };
                PlayFabClientAPI.Matchmake(matchmakeRequest, result =>
                {
                    if (!View)
                    {
                        return;
                    }

                    MatchmakeResponseSignal.Dispatch(result);
                }, ConnectionFailed, null);
            }
        }
    }

    /// <summary>
    /// Resets the buttons so the player can try again after a name check or matchmaking error.
    /// </summary>
    public void ConnectionFailed(PlayFabError error)
    {
        if (!View)
        {
            return;
        }

        _joinClicked = false;
        View.ErrorText.text = "<color=#B52E13FF>Connection failed, please check your connection.</color>";
        View.JoinButton.interactable = true;
        View.JoinText.color = View.InteractableColor;
        View.BackButton.interactable = true;
        View.BackText.color = View.InteractableColor;
    }

    /// <summary>
    /// Failure callback for the display-name update in OnAuthenticated; it resets the buttons and
    /// shows the invalid-name message.
    /// </summary>
    public void HandleInvalidUserName(PlayFabError playfabError)
    {
        if (!View)
        {
            return;
        }

        Debug.Log("HandleInvalidUserName");
        _joinClicked = false;
        View.ErrorText.text = "<color=#B52E13FF>Invalid Username, please try again.</color>";
        View.JoinButton.interactable = true;
        View.JoinText.color = View.InteractableColor;
        View.BackButton.interactable = true;
        View.BackText.color = View.InteractableColor;
    }

    /// <summary>
    /// Server reply to Authenticate: the client saves the chosen name as the title display name,
    /// then asks to join a room with its entry ticket.
    /// </summary>
    private void OnAuthenticated(NetworkMessage netmsg)
    {
        if (_hasLeft)
        {
            NetworkingSettings.Client.Disconnect();
            return;
        }

        Debug.Log("OnAuthenticated");
        StringMessage stringMessage = netmsg.ReadMessage<StringMessage>();
        Debug.Log(stringMessage.value);
        // A dispatch of the response signal sends the same room request as the direct success
        // callback below.
        UpdateUserTitleDisplayNameResponseSignal.AddOnce(result =>
        {
            Debug.Log("UpdateUserTitleDisplayNameResponseSignal");
            NetworkingSettings.Client.Send(TournamentMessageTypes.RequestJoinRoom, new RequestJoinRoomMessage
            {
                PlayerId = PlayFabDataStore.PlayFabId,
                TicketId = TournamentData.EntryTicket.ItemInstanceId
            });
        });
        UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest
        {
            DisplayName = _username
        };
        // Both the request and the room message depend on _username and TournamentData.EntryTicket
        // being set before this point.
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, result =>
        {
            if (!View)
            {
                return;
            }

            Debug.Log("PlayFabClientAPI.UpdateUserTitleDi");
            NetworkingSettings.Client.Send(TournamentMessageTypes.RequestJoinRoom, new RequestJoinRoomMessage
            {
                PlayerId = PlayFabDataStore.PlayFabId,
                TicketId = TournamentData.EntryTicket.ItemInstanceId
            });
        }, HandleInvalidUserName, null);


    }

    /// <summary>
    /// First server step after connecting: local play authenticates with the session ticket,
    /// matchmade play with the matchmaking ticket.
    /// </summary>
    private void OnServerConnected(NetworkMessage netmsg)
    {
        Debug.Log("OnServerConnected");
        if (_hasLeft)
        {
            NetworkingSettings.Client.Disconnect();
            return;
        }

        bool isLocalNetwork = NetworkingSettings.IsLocalNetwork;

        NetworkingSettings.Client.Send(TournamentMessageTypes.Authenticate, new AuthTicketMessage
        {
            AuthTicket = isLocalNetwork ? PlayFabDataStore.SessionTicket : _matchMakerTicket,
            PlayFabId = PlayFabDataStore.PlayFabId,
            IsLocal = isLocalNetwork
        });
    }

    /// <summary>
    /// Room join result from the server: success hands off to PlayerHasJoinedRoomSignal; failure
    /// shows the server's message and drops the connection.
    /// </summary>
    private void OnPlayerJoinedRoom(NetworkMessage netMsg)
    {
        Debug.Log("OnPlayerJoinedRoom");
        if (_hasLeft)
        {
            NetworkingSettings.Client.Disconnect();
            return;
        }

        Debug.Log("Login Panel: OnPlayerJoinedRoom");
        PlayerJoinedRoomMessage playerJoinedRoomMessage = netMsg.ReadMessage<PlayerJoinedRoomMessage>();
        if (playerJoinedRoomMessage != null)
        {
            if (playerJoinedRoomMessage.Succeeded)
            {
                // The panel is closed before the signal is dispatched, so _hasLeft is already set
                // when listeners run.
                ClosePanel();


                PlayerHasJoinedRoomSignal.Dispatch(playerJoinedRoomMessage);
            }
            else
            {

                // The failure branch leaves Back as it is and re-enables Join so the player can
                // try again after the disconnect.
                _joinClicked = false;
                View.JoinButton.interactable = true;
                View.JoinText.color = View.InteractableColor;

                View.ErrorText.text = "<color=#B52E13FF>" + playerJoinedRoomMessage.FailMessage + "</color>";
                NetworkingSettings.Client.Disconnect();
            }
        }
    }

    /// <summary>
    /// Called from OnEnable; it clears both flags so a new attempt can start, and Join is enabled
    /// only if a name is already known.
    /// </summary>
    public void OpenPanel()
    {
        _hasLeft = false;
        _joinClicked = false;
        View.BackButton.interactable = true;
        View.BackText.color = View.InteractableColor;


        if (_isUsernameEntered)
        {
            View.JoinButton.interactable = true;
            View.JoinText.color = View.InteractableColor;
        }
        else
        {
            View.JoinButton.interactable = false;
            View.JoinText.color = View.NONInteractableColor;
        }
    }

    /// <summary>
    /// Only an attempt in progress has a connection to drop; otherwise it just closes.
    /// </summary>
    public void CloseWithoutJoining()
    {
        if (_joinClicked)
        {
            NetworkingSettings.Client.Disconnect();
        }

        ClosePanel();
    }

    /// <summary>
    /// Shared close path for a join that succeeded, was cancelled or was already in a room.
    /// </summary>
    public void ClosePanel()
    {
        _joinClicked = false;
        // Makes pending ActuallyJoin calls and the network handlers bail out or disconnect if
        // their replies arrive after closing.
        _hasLeft = true;
        View.ErrorText.text = string.Empty;
        HideWindowSignal.Dispatch("TournamentLoginWindow");
        // Leaves both buttons clickable; OpenPanel re-checks the Join state when the panel is
        // shown again.
        View.JoinButton.interactable = true;
        View.BackButton.interactable = true;
        View.JoinText.color = View.InteractableColor;
        View.BackText.color = View.InteractableColor;

    }
    /// <summary>
    /// The server reports that this player is already seated, so the client disconnects and the
    /// panel closes without a join signal.
    /// </summary>
    private void OnPlayerAlreadyInRoom(NetworkMessage netMsg)
    {
        NetworkingSettings.Client.Disconnect();
        ClosePanel();
    }
}
