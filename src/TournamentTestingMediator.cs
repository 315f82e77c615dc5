/*
 * Adds a test control for forcing a tournament to start or stop on the server. Once startup
 * finishes, it checks CoreSlotsSettings.Testing. In testing mode it shows the testing button,
 * wires the force button, and listens to the join, start and exit signals. The force button
 * appears after joining a room, flips its label to "Force Stop" on start, and is hidden on exit.
 * Outside testing mode the testing button is hidden and nothing else is wired.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;

public class TournamentTestingMediator : Mediator
{

    [Inject]
    public TournamentTestingView View{ get; set; }

    [Inject]
    public NetworkingSettings NetworkingSettings{ get; set; }

    [Inject]
    public PlayFabDataStore PlayFabDataStore{ get; set; }

    [Inject]
    public PlayerHasJoinedRoomSignal PlayerHasJoinedRoomSignal{ get; set; }

    [Inject]
    public OnTournamentHasStartedSignal OnEnterTournamentSignal{ get; set; }

    [Inject]
    public OnExitTournamentSignal OnExitTournamentSignal{ get; set; }

    [Inject]
    public CoreSlotsSettings CoreSlotsSettings{ get; set; }

    [Inject]
    public StartupFinishedSignal StartupFinishedSignal{ get; set; }

    private bool _inTournament = false;

    public override void OnRegister()
    {
        StartupFinishedSignal.AddListener(OnStartUpFininshed);
    }

    public override void OnRemove()
    {
        StartupFinishedSignal.RemoveListener(OnStartUpFininshed);

        base.OnRemove();
    }

    /// <summary>
    /// The signal listeners are anonymous lambdas added only in testing mode; OnRemove removes only
    /// the startup listener.
    /// </summary>
    public void OnStartUpFininshed()
    {
        if (CoreSlotsSettings.Testing)
        {
            View.MiniGameTestingButton.gameObject.SetActive(true);

            View.ForceTournamentButton.onClick.AddListener(ForceServerAction);

            PlayerHasJoinedRoomSignal.AddListener((PlayerJoinedRoomMessage val) => { View.ForceTournamentButton.gameObject.SetActive(true); });

            OnEnterTournamentSignal.AddListener((float val1, int val2, TournamentReward[] val3) => { _inTournament = true; View.ForceTournamentText.text = "Force Stop"; });
            OnExitTournamentSignal.AddListener((TournamentEndMessage val) => { _inTournament = false; View.ForceTournamentButton.gameObject.SetActive(false); });
        }
        else
        {
            View.MiniGameTestingButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The request goes out with an empty PingKeepAliveMessage whose PlayerId is unset. The label
    /// changes straight away, but _inTournament changes only when the start or exit signal arrives,
    /// so pressing twice before then sends the same request twice.
    /// </summary>
    public void ForceServerAction()
    {
        if (CoreSlotsSettings.Testing)
        {
            if (_inTournament == true)
            {
                NetworkingSettings.Client.Send(TournamentMessageTypes.ForceTournamentEnd, new PingKeepAliveMessage());
                View.ForceTournamentText.text = "Force Start";
            }
            else
            {
                NetworkingSettings.Client.Send(TournamentMessageTypes.ForceTournamentStart, new PingKeepAliveMessage());
                View.ForceTournamentText.text = "Force Stop";
            }
        }
    }
}
