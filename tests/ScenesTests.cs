/*
 * Checks what the scenes hold and what `look` reports. It covers the big-win splash and lock text,
 * nudges, slot audio, the spin shake and win pulse, theme colours and sprite swaps, and whether
 * the sprite lines `look` prints give coordinates that a "touch" command can use to hit Memory
 * cards, Ninja fruit, moles and candies. A last test checks that a scratch tile's prize stays
 * hidden. Most tests enter the slot through MiniGameRun's Slot, Only and StarSpin. Console output
 * is captured per test so asserts can look for "Exception" and Dispose can pass it to xUnit.
 */
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static MiniGameRun;

/// <summary>What the scenes hold and what `look` shows (Memory by pointer, sprites, slot audio, effects, themes, texts).</summary>
public class ScenesTests : System.IDisposable
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    public ScenesTests(ITestOutputHelper log) { this.log = log; System.Console.SetOut(console); }
    public void Dispose() => log.WriteLine(console.ToString());

    [Fact]
    public void BigWinSplashHasNoRawFormatAndTheOpenSlotNoLockText()
    {
        TestWorld.Fresh();
        Host.Program.Start();
        Do("wait 8");
        // Lowered to 20 before the spin so the win from the nudge shows the big-win splash.
        PlayFabBackEnd.Instance.SetTitleData("BigWinThreshold", "20");
        var lobby = Look();
        Assert.Contains("text LockText: Unlocks at Level 3", lobby);
        Assert.DoesNotContain("Unlocks at Level 0", lobby);
        Do("click ClassicSlot", "wait 4", "click Spin", "wait 3", "click Up3", "wait 1");
        Assert.Contains("BIG WIN!", Look());
        // The splash text must be formatted, with no "{0}" placeholder left in it.
        Assert.DoesNotContain("{0}", Look());
    }

    [Fact]
    public void NudgesLeftShowAndCountDown()
    {
        Slot();
        Do("click Spin", "wait 3");
        // Two nudges are left after a spin, and one Up3 nudge uses one.
        Assert.Contains("text NudgesLeft: 2", Look());
        Do("click Up3", "wait 1");
        Assert.Contains("text NudgesLeft: 1", Look());
    }

    [Fact]
    public void TheSlotSceneAudioPlaysItsClips()
    {
        Slot();
        Do("click Spin", "wait 0.5");
        var playing = Playing();
        Assert.Contains("SPIN_PRESS", playing);
        Assert.Contains("BG_MUSIC", playing);
        Do("wait 3", "click Up3");
        Assert.Contains("REELS_NUDGE", Playing());
    }

    /// <summary>
    /// Names of clips on sources that are playing; sources with no clip are skipped by Unity's bool
    /// test on objects.
    /// </summary>
    static System.Collections.Generic.List<string> Playing() => Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.clip).Select(s => s.clip.name).ToList();

    [Fact]
    public void ASpinShakesTheScreenAndAWinPulsesWithoutAnError()
    {
        Slot();
        var screen = Host.Program.Find("SlotMachine").transform;
        var start = screen.localPosition;
        bool shook = false;
        Do("click Spin");
        // Steps 180 single frames and records any moved frame, because the shake may return to the
        // start position and a check at the end alone could miss it.
        for (int i = 0; i < 180; i++) { PlayerLoop.Step(); shook |= screen.localPosition != start; }
        Assert.True(shook);
        Do("wait 12", "click Up3", "wait 5");       // a late nudge wins without a best score: the win text counts up to the win, pulsing
        var text = Host.Program.Find("WinTextTMP").transform;
        // The win text must finish counting up at the value shown by LastWin.
        Assert.Equal(Host.Program.Find("LastWin").GetComponent<UnityEngine.UI.Text>().text, text.GetComponent<TMPro.TMP_Text>().text);
        var scale = text.localScale;
        Do("wait 0.2");
        // The scale changes over 0.2 s, so the text is pulsing.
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
        // A swap record must point at the background image with the sprite it now shows, so the
        // theme's art was applied.
        Assert.Contains(SpriteSwapCheck.References, r => r.ImageLocation == background && r.ReplacementImage == background.sprite);
        var spin = Host.Program.Find("Spin").GetComponent<UnityEngine.UI.Button>();
        // Entry 1 of the replacement sprite state must be set and equal the button's pressed
        // sprite.
        Assert.Contains(ButtonSwapCheck.References, r => r.ButtonLocation == spin && r.ReplacementButtonSpriteState[1] && r.ReplacementButtonSpriteState[1] == spin.spriteState.pressedSprite);
    }

    /// <summary>The sprite lines `look` prints for objects of that name: the sprite and where to touch it ("X Y").</summary>
    static (string sprite, string at)[] Sprites(string name) => Look().Split('\n').Where(l => l.StartsWith("  sprite " + name + ": "))
        .Select(l => l.Trim().Substring(9 + name.Length).Split(" at ")).Select(p => (p[0], p[1].Replace(',', ' '))).ToArray();

    [Fact]
    public void AMemoryPairTouchedByWhatLookShowsIsMatchedAndRewarded()
    {
        Slot();
        Only("MemoryCardGame");
        StarSpin();
        int coins = Coins;
        Do("click MemoryStart", "wait 5");                      // dealt and shown face up
        var shown = Sprites("Face");
        // Twelve distinct positions, one for each card.
        Assert.Equal(12, shown.Select(f => f.at).Distinct().Count());
        Do("wait 4");                                           // turned face down
        Assert.All(Sprites("Face"), f => Assert.Equal("back", f.sprite));
        var pair = shown.Where(f => f.sprite == "card0").Select(f => f.at).ToArray();
        Do("touch " + pair[0], "wait 1", "touch " + pair[1], "wait 2");
        // Both card0 faces stay up after the match.
        Assert.Equal(2, Sprites("Face").Count(f => f.sprite == "card0"));
        Do("touch " + shown.First(f => f.sprite == "skull").at, "wait 2");   // a bad card ends it
        Assert.Contains("text MemoryFinalCoins: 20", Look());  // group 0: 10 coins, streak 2
        Do("wait 3", "click MemoryContinue", "wait 4");
        // 20 points fall in the first bucket, 100 coins.
        Assert.Equal(coins + 100, Coins);                      // the first bucket
    }

    /// <summary>
    /// Rounds a world position to whole numbers, the form `look` prints, so positions can be
    /// compared as text.
    /// </summary>
    static string At(Vector3 p) => Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);

    [Fact]
    public void LookShowsTheMiniGamesSpritesWhereAPlayerTouchesThem()
    {
        Slot(5);
        Only("SlasherGame");
        StarSpin();
        Do("touch 540 960", "wait 3");
        var fruit = Object.FindObjectsOfType<NinjaGame.view.FruitColliderView>().Select(f => f.transform.position).ToArray();
        Assert.Contains(Sprites("Fruit(Clone)"), f => fruit.Any(p => f.at == At(p)));

        // Each Slot call resets the world, so the three games run one after another from a fresh
        // start.
        Slot();
        Only("WhackAttack");
        StarSpin();
        Do("click WhackStart", "wait 4");
        // Exactly one mole sprite may be listed at this moment, and it must be a CommonMole.
        var mole = Sprites("MoleImage").Single();                   // the moles down stay hidden under their holes
        Assert.Equal("CommonMole", mole.sprite);
        // Finds the mole whose image sits where `look` printed it, to follow it after the touch.
        var hit = Object.FindObjectsOfType<Mole>().Single(m => At(m.Moleimage.transform.position) == mole.at).Moleimage.transform;
        Do("touch " + mole.at, "wait 0.5");
        Assert.DoesNotContain("text WhackScore: 0", Look());
        Assert.DoesNotContain(Sprites("MoleImage"), m => m.at == At(hit.position)); // hit, it sank under its hole

        Slot();
        Only("CandyCatchGame");
        StarSpin();
        Do("click CandyStart", "wait 6");
        // Touches the first good candy at the spot `look` gives; the catch must count.
        Do("touch " + Sprites("GoodCandy(Clone)")[0].at, "wait 1");
        Assert.Contains("text CandiesCaught: 1", Look());
    }

    [Fact]
    public void LookHidesAScratchTilesPrizeUnderItsCover()
    {
        TestWorld.Fresh();
        Host.Program.Start();
        Do("wait 8", "click DailyScratcherButton");
        // The first tile's award text is set, yet `look` lists nine covers and no prize text.
        Assert.NotEmpty(Object.FindObjectOfType<DailyScratcher.Views.ScratcherBoardView>().elements[0].awardText.text);
        Assert.Equal(9, Sprites("Cover").Length);
        Assert.DoesNotContain("text Prize", Look());
    }
}
