/*
 * Sends the injected keep-alive message to the server through the client in NetworkingSettings. It
 * goes at once for the first message and after a 30-second wait otherwise. The coroutine runs on
 * NetworkingSettings, so the wait continues after Execute returns.
 */
using UnityEngine;
using strange.extensions.command.impl;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

public class SendPingToServerCommand : Command
{
	[Inject]
    public bool IsFirstMessage {get;set;}

    [Inject]
    public PingKeepAliveMessage Message { get; set; }

    [Inject]
    public SendPingToServerSignal SendPingToServerSignal { get; set; }

    [Inject]
    public NetworkingSettings NetworkingSettings { get; set; }

    public override void Execute () {
        float delay = 0f;
        if(!IsFirstMessage) {
            delay = 30;
        }
        NetworkingSettings.StartCoroutine(SendPing(delay));
    }

    public System.Collections.IEnumerator SendPing(float seconds) {
        yield return new WaitForSeconds(seconds);
        // Sent with the PingKeepAlive message type so the server can tell it apart.
        NetworkingSettings.Client.Send(TournamentMessageTypes.PingKeepAlive, Message);
    }
}
