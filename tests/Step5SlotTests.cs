using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Mediators;

/// <summary>Step 5: the slot machine, entered from the lobby: spin, nudge, stand, get paid; lines, bets, boosts, levels, help, splashes.</summary>
public class Step5SlotTests
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    public Step5SlotTests(ITestOutputHelper log) { this.log = log; System.Console.SetOut(console); }

    string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Host.Program.Execute(line, output);
        return output.ToString();
    }

    string Look() { var w = new StringWriter(); Host.Program.Look(w); var s = w.ToString(); log.WriteLine(s); return s; }
    static string Text(string name) => Host.Program.Find(name).GetComponent<Text>().text;
    static CoreSlotsMediator Slot => Object.FindObjectOfType<CoreSlotsMediator>();
    static PlayFabBackEnd.Account Me => PlayFabBackEnd.Instance.Me;

    /// <summary>From the start to the guest in the lobby; `before` may change the guest's account before the slot game loads.</summary>
    void Enter(System.Action before = null, int seed = 1)
    {
        PlayFabBackEnd.Reset();
        Host.Program.Start(seed);
        Run("wait 8");
        before?.Invoke();
        Run("click ClassicSlot", "wait 4");
    }

    static void Grant(string item, int times) => typeof(PlayFabBackEnd).GetMethod("Grant", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
        .Invoke(PlayFabBackEnd.Instance, new object[] { Me, "Boosts", item, "test", times });

    [Fact]
    public void EnterTheSlotGameFromTheLobby()
    {
        Enter();
        var output = Look();
        Assert.Contains("scene Classic", output);
        Assert.Contains("context SlotContext: ready", output);
        Assert.Contains("text Amount_Group0_Payout0: 500", output); // the payout table
        Assert.Equal(0, Slot.CurrentState.StateID);
    }

    [Fact]
    public void ALockedSlotShowsItsLevelAndDoesNotLoad()
    {
        PlayFabBackEnd.Reset();
        Host.Program.Start();
        Run("wait 8");
        var lobby = Look();
        Assert.Contains("button TournamentSlot (disabled)", lobby);
        Assert.Contains("text LockText: Unlocks at Level 3", lobby);
        Run("click TournamentSlot", "wait 4");
        Assert.DoesNotContain("scene Tournament", Look());
    }

    [Fact]
    public void SpinNudgeStandAndGetPaid()
    {
        Enter();
        Assert.Equal(10500, Me.Currency["CD"]); // the login bonus, once
        Run("click Spin", "wait 3");
        Assert.Equal(2, Slot.CurrentState.StateID); // stopped: nudge the reels, then stand
        Assert.Equal(10490, Me.Currency["CD"]);   // SyncDataAndCheckIfCanSpin took the bet
        Assert.Equal("Plum / Plum / Bell", Text("Reel1Rows").Split(" / ")[1] + " / " + Text("Reel2Rows").Split(" / ")[1] + " / " + Text("Reel3Rows").Split(" / ")[1]);
        Run("click Up3", "wait 5"); // Plum Plum Cherry: any combo of fruit pays 20, plus the skill bonus 5; the game stands on a win
        Assert.Equal(0, Slot.CurrentState.StateID);
        Assert.Equal(10515, Me.Currency["CD"]);   // UpdateUserCurrency added the win
        Assert.Equal("25", Me.Data["LastWinAmount"].Value);
        var won = Look();
        Assert.Contains("text LastWin: 25", won);
        Assert.Contains("text Credits: 10,515", won);
        Assert.Contains("WIN 25", won);
        Run("click Spin", "wait 3", "click Spin", "wait 5"); // stand at once: a loss
        Assert.Equal(0, Slot.CurrentState.StateID);
        Assert.Equal(10505, Me.Currency["CD"]);
        Assert.Contains("text Credits: 10,505", Look());
    }

    [Fact]
    public void TooLittleCreditShowsTheOutOfCreditsSplash()
    {
        Enter(() => Me.Currency["CD"] = 5);
        Run("click Spin", "wait 2");
        var splash = Look();
        Assert.Contains("OUT OF CREDITS", splash);
        Assert.Equal(0, Slot.CurrentState.StateID);
    }
}
