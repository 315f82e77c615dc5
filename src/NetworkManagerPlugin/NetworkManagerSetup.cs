/*
 * Connects the client to a game server through Unity's NetworkClient and authenticates it with
 * PlayFab credentials. NetworkManagerPlugin binds its assigned NetworkManagerService into the
 * context and, after binding, lets it fetch AccountService and PlayFabDataStore, which
 * ConnectToServer later reads. ConnectToServer either dials the configured host and port or asks
 * PlayFab matchmaking for a server first. Once connected, the client sends an AuthTicketMessage
 * and raises the connected, authenticated and disconnect callbacks as server messages arrive. The
 * message classes and id tables below define what travels between client and server.
 */
using System;
using Zalvelix.Seed;
using Zalvelix.Seed.Context;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using PlayFab;
using PlayFab.ClientModels;
using RSG;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using BE;
using Zalvelix.AccountServices.api;
using Zalvelix.Extensions.Services.api;
using Zalvelix.ZalneZo;
using Zalvelix.ZalneZo.Context;
using Zalvelix.ZalneZo.Signal;

namespace NetworkManagerPlugin
{
    public class NetworkManagerPlugin : ContextPlugin
    {
        /// <summary>
        /// Bound by value as a singleton, so every injection of NetworkManagerService receives this
        /// same object.
        /// </summary>
        public NetworkManagerService NetworkManagerService;
        public override IPromise BindComponents(StandardContext ctx)
        {
            ctx.InjectionBinder.Bind<NetworkManagerService>().ToValue(NetworkManagerService).ToSingleton();
            return base.BindComponents(ctx);
        }

        public override IPromise AfterBind(StandardContext ctx)
        {
            // Must complete before ConnectToServer, which dereferences the two services fetched
            // there.
            NetworkManagerService.AfterBind(ctx);
            return base.AfterBind(ctx);
        }
    }

    public class NetworkManagerService : MonoBehaviour
    {
        /// <summary>
        /// When true, ConnectToServer skips matchmaking and the server is told so through
        /// AuthTicketMessage.IsLocal.
        /// </summary>
        public bool IsLocalNetwork = false;
        public string GameMode;
        public Region GameRegion = Region.USCentral;
        [SerializeField]
        private string _titleId;
        [SerializeField]
        private string _playFabId;
        [SerializeField]
        private string _sessionTicket;
        [SerializeField]
        private string _buildVersion;
        /// <summary>
        /// Set from the matchmaking ticket; it stays empty on the local path, which makes
        /// OnConnected send the session ticket instead.
        /// </summary>
        public string GameServerAuthTicket;
        /// <summary>
        /// Replaced by a new NetworkClient on every connection attempt.
        /// </summary>
        public NetworkClient _network;
        private AccountService _AccountService;
        private PlayFabDataStore _PlayFabDataStore;
        /// <summary>
        /// Used only when IsLocalNetwork is true; they override whatever host and port
        /// ConnectNetworkClient receives.
        /// </summary>
        public string host = "localhost";
        public int port = 7777;

        /// <summary>
        /// Multicast delegate combined with += and -=; it is null until a listener is added, hence
        /// the null check before Invoke, and the same holds for the two below.
        /// </summary>
        private Action OnConnectedSignal;

        public void AddListenerOnConnected(Action callback)
        {
            OnConnectedSignal += callback;
        }
        
        public void RemoveListenerOnConnected(Action callback)
        {
            OnConnectedSignal -= callback;
        }

        private Action OnAuthenticatedSignal;
        public void AddListenerOnAuthenticated(Action callback)
        {
            OnAuthenticatedSignal += callback;
        }
        
        public void RemoveListenerOnAuthenticated(Action callback)
        {
            OnAuthenticatedSignal -= callback;
        }
        
        private Action OnClientDisconnectSignal;
        public void AddListenerOnClientDisconnect(Action callback)
        {
            OnClientDisconnectSignal += callback;
        }
        
        public void RemoveListenerOnClientDisconnect(Action callback)
        {
            OnClientDisconnectSignal -= callback;
        }
        
        public void AfterBind(StandardContext ctx)
        {
            _AccountService = ctx.InjectionBinder.GetInstance<AccountService>();
            _PlayFabDataStore = ctx.InjectionBinder.GetInstance<PlayFabDataStore>();
        }

        /// <summary>
        /// Credentials are copied from the data store at each call, so later connects use the
        /// values current then.
        /// </summary>
        public void ConnectToServer()
        {
            _titleId = _PlayFabDataStore.TitleId;
            _playFabId = _PlayFabDataStore.PlayFabId;
            _sessionTicket = _PlayFabDataStore.SessionTicket;
            _buildVersion = _AccountService.AppVersion;
            if (IsLocalNetwork)
            {
                ConnectNetworkClient();
            }
            else
            {
                // On failure the error goes to PlayFabErrorHandler.HandlePlayFabError and no
                // connection is attempted.
                PlayFabClientAPI.Matchmake(new MatchmakeRequest()
                {
                    BuildVersion = _buildVersion,
                    GameMode = GameMode,
                    Region = GameRegion 
                }, (matchMakeResult) =>
                {
                    // A null ServerPort falls back to 7777, the same default as the port field.
                    var port = matchMakeResult.ServerPort != null ? matchMakeResult.ServerPort.Value : 7777;
                    GameServerAuthTicket = matchMakeResult.Ticket;
                    ConnectNetworkClient(matchMakeResult.ServerHostname, port);
                },PlayFabErrorHandler.HandlePlayFabError);
            }
        }

        /// <summary>
        /// Handlers are registered before Connect so the connect reply and later server messages
        /// have a handler when they arrive.
        /// </summary>
        private void ConnectNetworkClient(string host = "localhost", int port = 7777)
        {
            _network = new NetworkClient();
            _network.RegisterHandler(MsgType.Connect, OnConnected);
            _network.RegisterHandler(GameServerMsgTypes.OnAuthenticated, OnAuthenticated);
            _network.RegisterHandler(MsgType.Error, OnClientNetworkingError);
            _network.RegisterHandler(MsgType.Disconnect, OnClientDisconnect);
            _network.RegisterHandler(GameServerMsgTypes.OnPlayStreamEventReceived, OnReceivedPlayStreamEvent);
            // Example: a local call with no arguments starts at 7777, but a port field of 7000
            // replaces it.
            if (IsLocalNetwork)
            {
                host = this.host;
                port = this.port;
            }
            _network.Connect(host, port);
            Debug.LogFormat("Network Client Created, waiting for connection on ServerHost:{0} Port:{1}", host, port);
        }

        /// <summary>
        /// Listeners run first, then the Authenticate message (id 200) is sent on the same
        /// connection.
        /// </summary>
        private void OnConnected(NetworkMessage netMsg)
        {
            Debug.Log("Network Client connected, You have 30 seconds to Authenticate or you get booted by the server.");
            if (OnConnectedSignal != null)
            {
                OnConnectedSignal.Invoke();
            }
            _network.Send(GameServerMsgTypes.Authenticate, new AuthTicketMessage
            {
                PlayFabId = _playFabId,
                // if it's a Local network just use the sessionTicket.
                AuthTicket = string.IsNullOrEmpty(GameServerAuthTicket) ? _sessionTicket : GameServerAuthTicket,
                IsLocal = IsLocalNetwork
            });
        }

        /// <summary>
        /// Raised when the server answers with id 201; the message body is not read.
        /// </summary>
        private void OnAuthenticated(NetworkMessage netMsg)
        {
            Debug.LogWarning("Client Authenticated");
            if (OnAuthenticatedSignal != null)
            {
                OnAuthenticatedSignal.Invoke();
            }
        }

        /// <summary>
        /// Logs only the error code; no callback is raised.
        /// </summary>
        private void OnClientNetworkingError(NetworkMessage netMsg)
        {
            var message = netMsg.ReadMessage<ErrorMessage>();
            Debug.LogErrorFormat("Oops Something went wrong. ErrorCode:{0}", message.errorCode);
        }

        /// <summary>
        /// Only the disconnect callbacks run; _network is not cleared, and the next connect
        /// replaces it.
        /// </summary>
        private void OnClientDisconnect(NetworkMessage netMsg)
        {
            Debug.Log("Diconnected From Server");
            if (OnClientDisconnectSignal != null)
            {
                OnClientDisconnectSignal.Invoke();
            }
        }

        /// <summary>
        /// Only logs; a null message returns early.
        /// </summary>
        private void OnReceivedPlayStreamEvent(NetworkMessage netMsg)
        {
            var message = netMsg.ReadMessage<PlayStreamEventMessage>();
            if (message == null)
                return;
            Debug.Log("there is a event");
        }
    }
}

/// <summary>
/// Deserialize must read PlayFabId, AuthTicket and IsLocal in the order Serialize writes them, and
/// the server must use the same order.
/// </summary>
public class AuthTicketMessage : MessageBase
{
    public string PlayFabId;
    public string AuthTicket;
    public bool IsLocal;
    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(PlayFabId);
        writer.Write(AuthTicket);
        writer.Write(IsLocal);
    }

    public override void Deserialize(NetworkReader reader)
    {
        PlayFabId = reader.ReadString();
        AuthTicket = reader.ReadString();
        IsLocal = reader.ReadBoolean();
    }
}

namespace NetworkManagerPlugin
{
    /// <summary>
    /// Ids both ends must agree on; Authenticate and OnAuthenticated are const, while the
    /// 300-series are static fields that can be reassigned at runtime.
    /// </summary>
    public class GameServerMsgTypes
    {
        public const short Authenticate = 200;
        public const short OnAuthenticated = 201;
        public const short MsgRecieverExample = 1001;
        public const short MsgRecieverExampleResponse = 1002;
        public const short OnTitleNewsUpdate = 1010;
        public static short RegisterForEvents = 300;
        public static short OnPlayStreamEventReceived = 301;
        public static short RequestForFriendList = 302;
        public static short OnSendFriendsList = 303;
    }
}

/// <summary>
/// Holds the same 300 to 303 values as the matching fields of GameServerMsgTypes.
/// </summary>
public static class PlayStreamMsgTypes
{
    public static short RegisterForEvents = 300;
    public static short OnPlayStreamEventReceived = 301;
    public static short RequestForFriendList = 302;
    public static short OnSendFriendsList = 303;
}

/// <summary>
/// Defines no Serialize or Deserialize override and relies on MessageBase for its subscription.
/// </summary>
public class RegisterForEventsMessage : MessageBase
{
    public PlayStreamSubscription Subscription;
}

/// <summary>
/// Name, entity type, namespace and data are written and read as four strings in the same order.
/// </summary>
public class PlayStreamEventMessage : MessageBase
{
    public string EventName;
    public string EntityType;
    public string EventNamespace;
    public string EventData;
    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(EventName);
        writer.Write(EntityType);
        writer.Write(EventNamespace);
        writer.Write(EventData);
    }

    public override void Deserialize(NetworkReader reader)
    {
        EventName = reader.ReadString();
        EntityType = reader.ReadString();
        EventNamespace = reader.ReadString();
        EventData = reader.ReadString();
    }
}

/// <summary>
/// Sends one player id as a single string.
/// </summary>
public class AskForFriendListMessage : MessageBase
{
    public string PlayfabId;
    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(PlayfabId);
    }

    public override void Deserialize(NetworkReader reader)
    {
        PlayfabId = reader.ReadString();
    }
}

/// <summary>
/// Defines no serialization overrides for its id array.
/// </summary>
public class FriendListMessage : MessageBase
{
    public string[] PlayfabIds;
}

/// <summary>
/// Pairs a player id with an event name; RegisterForEventsMessage carries one.
/// </summary>
[Serializable]
public class PlayStreamSubscription
{
    public string PlayFabId;
    public string EventName;
}
