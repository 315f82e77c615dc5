using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>Step 7: the mini-game testing panel and EvtaVik on the slot scene.</summary>
public class Step7MiniGamesTests : System.IDisposable
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    public Step7MiniGamesTests(ITestOutputHelper log) { this.log = log; System.Console.SetOut(console); }
    public void Dispose() => log.WriteLine(console.ToString());

    [Fact]
    public void TestingPanelLocksGamesAndForcesAMiniGameSpin()
    {
        MiniGameRun.Slot();
        MiniGameRun.Only("MemoryCardGame");
        Object.FindObjectOfType<CoreSlotsSettings>().Testing = true;
        MiniGameRun.Do("click MiniGameToolsButton");
        Assert.Contains("toggle MiniGameUnlocked1 [on]", MiniGameRun.Look());
        Assert.Equal("MemoryCardGame", Host.Program.Find("MiniGameUnlocked1Label").GetComponent<TMPro.TMP_Text>().text);
        MiniGameRun.Do("click MiniGameUnlocked1");                  // Memory locked: the offer has nothing to open
        Assert.True(MiniGameRun.Manager["MemoryCardGame"].locked);
        Assert.False(MiniGameRun.Manager.TryOpenRandomMinigame());
        MiniGameRun.Do("click MiniGameUnlocked1", "click ForceMiniGame");   // unlocked again; the reels rigged with stars
        Object.FindObjectOfType<CoreSlotsView>().PayoutGroupViews[1].TogglePayout(true);
        MiniGameRun.Do("click Spin", "wait 6", "click Spin", "wait 2");
        Assert.Contains("window Memory Game Window", MiniGameRun.Look());
    }

    [Fact]
    public void EvtaVikIsBound()
    {
        MiniGameRun.Slot();
        Assert.Contains("EvtaVikContext", MiniGameRun.Look());
        Assert.NotNull(Object.FindObjectOfType<EvtaVik.EvtaVikMediator>());
    }
}
