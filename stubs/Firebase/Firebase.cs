// Stand-in for Firebase Messaging (Firebase.Messaging, Firebase.Extensions): a token on the frame after subscribing; a message only when the host calls FirebaseMessaging.Deliver.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        internal TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public class FirebaseNotification
    {
        public string Title { get; internal set; }
        public string Body { get; internal set; }
    }

    public class FirebaseMessage
    {
        public string From { get; internal set; }
        public IDictionary<string, string> Data { get; internal set; }
        public FirebaseNotification Notification { get; internal set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        internal MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; }
    }

    public static class FirebaseMessaging
    {
        static EventHandler<TokenReceivedEventArgs> s_token;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                s_token += value;
                PlayerLoop.Post(() =>
                {
                    if (s_token != null && s_token.GetInvocationList().Contains(value))
                        value(null, new TokenReceivedEventArgs("fcm-" + SystemInfo.deviceUniqueIdentifier));
                });
            }
            remove { s_token -= value; }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        // The host's `push TITLE BODY`: raised at the start of the next frame (thread-safe).
        public static void Deliver(string title, string body) =>
            PlayerLoop.Post(() => MessageReceived?.Invoke(null, new MessageReceivedEventArgs(new FirebaseMessage
            {
                From = "host", Data = new Dictionary<string, string>(), Notification = new FirebaseNotification { Title = title, Body = body }
            })));
    }
}

// Only imported by the code: one internal type makes `using` of the namespace resolve in Game.dll.
namespace Firebase.Extensions { internal static class NamespaceMark { } }
