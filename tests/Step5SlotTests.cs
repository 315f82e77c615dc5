using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Mediators;

/// <summary>Step 5: the slot machine, entered from the lobby.</summary>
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

    string Look() { var w = new StringWriter(); Host.Program.Look(w); return w.ToString(); }

    /// <summary>From the start to a signed-in guest in the lobby (the AccountService's own device login).</summary>
    void Lobby()
    {
        PlayFab.PlayFabBackEnd.Reset();
        Host.Program.Start();
        Run("wait 4");
        Object.FindObjectOfType<AccountService>().OnLoginDataCollected(new LoginData { DeviceOnly = true });
        Run("wait 3");
    }

    [Fact]
    public void EnterTheSlotGameFromTheLobby()
    {
        Lobby();
        Run("click ClassicSlot", "wait 3");
        var output = Look();
        log.WriteLine(output + console);
        Assert.Contains("scene Classic", output);
        Assert.Contains("context SlotContext: ready", output);
        Assert.Equal(0, Object.FindObjectOfType<CoreSlotsMediator>().CurrentState.StateID);
    }
}
