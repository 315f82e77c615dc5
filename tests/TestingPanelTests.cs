/*
 * Runs the slot scene through MiniGameRun and checks the mini-game testing panel and the EvtaVik
 * binding. Console output is captured for each test's life and written to the xunit log on
 * Dispose, so the game's messages show with every result.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>The mini-game testing panel and EvtaVik on the slot scene.</summary>
public class TestingPanelTests : System.IDisposable
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    public TestingPanelTests(ITestOutputHelper log) { this.log = log; System.Console.SetOut(console); }
    public void Dispose() => log.WriteLine(console.ToString());

    [Fact]
    public void TestingPanelLocksGamesAndForcesAMiniGameSpin() => TestWorld.WithTitleData("{\"Testing\": \"true\"}", () =>
    {
        MiniGameRun.Slot();
        MiniGameRun.Do("click MiniGameToolsButton");
        Assert.Contains("toggle MiniGameUnlocked1 [on]", MiniGameRun.Look());
        Assert.Equal("MemoryCardGame", Host.Program.Find("MiniGameUnlocked1Label").GetComponent<TMPro.TMP_Text>().text);
        MiniGameRun.Do("click MiniGameUnlocked1");                  // Memory locked
        Assert.True(MiniGameRun.Manager["MemoryCardGame"].locked);
        MiniGameRun.Do("click MiniGameUnlocked1");                  // and unlocked again; every other game locked
        // Clicking toggles 2 up to Count locks every other game, leaving MemoryCardGame the only
        // unlocked one, as the assertion then checks by title.
        for (int i = 2; i <= MiniGameRun.Manager.Count; i++) MiniGameRun.Do("click MiniGameUnlocked" + i);
        Assert.Equal(new[] { "MemoryCardGame" }, Enumerable.Range(0, MiniGameRun.Manager.Count)
            .Where(i => !MiniGameRun.Manager[i].locked).Select(i => MiniGameRun.Manager[i].MinigameSettings.MiniGameTitle));
        MiniGameRun.Do("click ForceMiniGame", "click Spin", "wait 6", "click Spin", "wait 2");   // the reels rigged with stars
        Assert.Contains("window Memory Game Window", MiniGameRun.Look());
    });

    [Fact]
    public void EvtaVikIsBound()
    {
        MiniGameRun.Slot();
        Assert.Contains("EvtaVikContext", MiniGameRun.Look());
        Assert.NotNull(Object.FindObjectOfType<EvtaVik.EvtaVikMediator>());
    }
}
