using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static MiniGameRun;

/// <summary>Step 12: what the scenes hold and what `look` shows (Memory by pointer, sprites, slot audio, effects, themes, texts).</summary>
public class Step12ScenesTests : System.IDisposable
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    public Step12ScenesTests(ITestOutputHelper log) { this.log = log; System.Console.SetOut(console); }
    public void Dispose() => log.WriteLine(console.ToString());

    [Fact]
    public void BigWinSplashHasNoRawFormatAndTheOpenSlotNoLockText()
    {
        TestWorld.Fresh();
        Host.Program.Start();
        Do("wait 8");
        PlayFabBackEnd.Instance.SetTitleData("BigWinThreshold", "20");
        var lobby = Look();
        Assert.Contains("text LockText: Unlocks at Level 3", lobby);
        Assert.DoesNotContain("Unlocks at Level 0", lobby);
        Do("click ClassicSlot", "wait 4", "click Spin", "wait 3", "click Up3", "wait 1");
        Assert.Contains("BIG WIN!", Look());
        Assert.DoesNotContain("{0}", Look());
    }

    [Fact]
    public void NudgesLeftShowAndCountDown()
    {
        Slot();
        Do("click Spin", "wait 3");
        Assert.Contains("text NudgesLeft: 2", Look());
        Do("click Up3", "wait 1");
        Assert.Contains("text NudgesLeft: 1", Look());
    }

    [Fact]
    public void TheSlotSceneAudioPlaysItsClips()
    {
        Slot();
        Do("click Spin", "wait 0.5");
        var playing = Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.clip).Select(s => s.clip.name).ToList();
        Assert.Contains("SPIN_PRESS", playing);
        Assert.Contains("BG_MUSIC", playing);
    }

    [Fact]
    public void ASpinShakesTheScreenAndAWinPulsesWithoutAnError()
    {
        Slot();
        var screen = Host.Program.Find("SlotMachine").transform;
        var start = screen.localPosition;
        bool shook = false;
        Do("click Spin");
        for (int i = 0; i < 180; i++) { PlayerLoop.Step(); shook |= screen.localPosition != start; }
        Assert.True(shook);
        Do("click Up3", "wait 9");                  // a win: its texts, then the count-up pulses the win text
        var text = Host.Program.Find("WinTextTMP").transform;
        var scale = text.localScale;
        Do("wait 0.2");
        Assert.NotEqual(scale, text.localScale);
        Assert.DoesNotContain("Exception", console.ToString());
    }

    [Fact]
    public void TheSlotSceneTakesItsThemesColoursAndArt()
    {
        Slot();
        var look = Look();
        Assert.Contains("colour Credits: #FFD600", look);  // the theme's primary text colour
        Assert.Contains("colour SpinText: #FFFFCC", look); // its button text colour
        var background = Host.Program.Find("ReelBackground1").GetComponent<UnityEngine.UI.Image>();
        Assert.Contains(SpriteSwapCheck.References, r => r.ImageLocation == background && r.ReplacementImage == background.sprite);
        var spin = Host.Program.Find("Spin").GetComponent<UnityEngine.UI.Button>();
        Assert.Contains(ButtonSwapCheck.References, r => r.ButtonLocation == spin && r.ReplacementButtonSpriteState[1] && r.ReplacementButtonSpriteState[1] == spin.spriteState.pressedSprite);
    }
}
