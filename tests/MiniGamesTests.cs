/*
 * Sets up and checks the mini-game offer. MiniGameRun is the shared harness: Do runs command lines
 * and returns what they print, Look returns the scene text, Slot resets the world and enters the
 * slot machine as a device-only guest, Only locks every game but one, and StarSpin rigs the reels
 * and turns on the mini-games line so a spin offers a game. Manager, Coins, Only and StarSpin find
 * live scene objects, so Slot must run first. MiniGamesTests checks a spin with nothing unlocked,
 * settings parsing under a comma locale, reward bucket choice and Memory scoring.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Zalvelix.ZalneZo.Context;

/// <summary>From the start into the slot scene, and the mini-game manager's offer (shared by the mini-game tests).</summary>
public static class MiniGameRun
{
    public static string Do(params string[] lines)
    {
        var output = new StringWriter();
        // Output of every line goes to one writer; callers assert an empty result to show that no
        // command printed anything.
        foreach (var line in lines) Host.Program.Execute(line, output);
        return output.ToString();
    }

    public static string Look() { var w = new StringWriter(); Host.Program.Look(w); return w.ToString(); }

    /// <summary>A signed-in guest enters the slot game.</summary>
    public static void Slot(int seed = 1)
    {
        TestWorld.Fresh();
        // The seed goes to Host.Program.Start; callers may pick another, as ScenesTests does with
        // 5.
        Host.Program.Start(seed);
        Do("wait 4");
        // Hands the account service a device-only login directly, then waits and opens the classic
        // slot.
        Object.FindObjectOfType<AccountService>().OnLoginDataCollected(new LoginData { DeviceOnly = true });
        Do("wait 3", "click ClassicSlot", "wait 4");
    }

    public static MiniGamesManager Manager => Object.FindObjectOfType<MiniGamesContextPlugin>().miniGamesManager;
    public static int Coins => Object.FindObjectOfType<PlayFabDataStore>().VirtualCurrency["CD"];

    /// <summary>A spin on reels rigged with stars (the MINI_GAMES line), then stand.</summary>
    public static void StarSpin()
    {
        // Fills all 16 positions of each of the 3 reels with symbol 7, so every stop shows the
        // same line whatever the spin draws.
        Object.FindObjectOfType<Zalvelix.ZalneZo.Behaviours.ReelManager>().SetReelSymbols(Enumerable.Range(0, 3).Select(_ => Enumerable.Repeat(7, 16).ToArray()).ToArray());
        // The second payout group (the MINI_GAMES line) on.
        Object.FindObjectOfType<CoreSlotsView>().PayoutGroupViews[1].TogglePayout(true);
        Do("click Spin", "wait 6", "click Spin", "wait 2");
    }

    public static int State => Object.FindObjectOfType<Zalvelix.ZalneZo.Mediators.CoreSlotsMediator>().CurrentState.StateID;

    /// <summary>Locks every game but one, so the offer opens that one.</summary>
    public static void Only(string title)
    {
        // A game stays unlocked only when its title matches; an unknown title locks them all.
        for (int i = 0; i < Manager.Count; i++) Manager[i].locked = Manager[i].MinigameSettings.MiniGameTitle != title;
    }
}

/// <summary>Memory, Ninja and Roulette, offered from the slot machine and rewarded.</summary>
public class MiniGamesTests : System.IDisposable
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    public MiniGamesTests(ITestOutputHelper log) { this.log = log; System.Console.SetOut(console); }
    public void Dispose() => log.WriteLine(console.ToString());

    [Fact]
    public void OfferFromASpinWithNoneUnlockedPaysNothingAndPlayGoesOn()
    {
        MiniGameRun.Slot();
        for (int i = 0; i < MiniGameRun.Manager.Count; i++) MiniGameRun.Manager[i].locked = true;
        int coins = MiniGameRun.Coins;
        MiniGameRun.StarSpin();
        Assert.DoesNotContain("Game Window", MiniGameRun.Look());
        // State 0 is expected once the offer opens nothing and play goes on.
        Assert.Equal(0, MiniGameRun.State);
        // Two payout groups are on, and only the 15 bet leaves the balance.
        Assert.Equal(coins - 15, MiniGameRun.Coins);   // the total bet only (both payout groups on)
    }

    [Fact]
    public void TheSlotAndMiniGameSettingsReadTheTitleDataDecimalsUnderACommaLocale()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so reading the title data's decimals with
        // the current culture would go wrong; the finally restores the culture.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            MiniGameRun.Slot();
            Assert.Equal(1.5f, Object.FindObjectOfType<CoreSlotsSettings>().TimeBeforeFirstReelStops);
            Assert.Equal(0.7f, ((CandyCatch.CandyCatchGameSettings)MiniGameRun.Manager["CandyCatchGame"].MinigameSettings).GoodCandyRate);
            Assert.Equal(0.8f, ((MemoryGame.models.ModelMemoryGameSettings)MiniGameRun.Manager["MemoryCardGame"].MinigameSettings).CheckPairTime);
            Assert.Equal(1.5f, ((WhackAMoleSettings)MiniGameRun.Manager["WhackAttack"].MinigameSettings).SpawnSlowestMaxTime);
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    [Theory]
    [InlineData(0, 0)] [InlineData(99, 0)] [InlineData(100, 1)] [InlineData(399, 1)] [InlineData(5000, 3)]
    public void BucketChoice(int points, int bucket)
    {
        // Thresholds 100, 300, 600, 1000. The rows expect: below 100 gives bucket 0, 100 moves to
        // bucket 1 (so 399 is still 1), and 5000, past the last threshold, stays at the last index
        // 3.
        var buckets = new[] { 100, 300, 600, 1000 }.Select(r => new MiniGameRewardBucket { RangeOfPoints = r }).ToArray();
        Assert.Equal(bucket, MiniGameRewardBucket.GetIndOfWin(points, buckets));
        // No buckets at all gives -1 for any points.
        Assert.Equal(-1, MiniGameRewardBucket.GetIndOfWin(points, new MiniGameRewardBucket[0]));
    }

    static MemoryGame.views.CardMemoryGameView[] Cards(bool bad) =>
        Object.FindObjectsOfType<MemoryGame.views.CardMemoryGameView>().Where(c => c.CardProperties.IsBad == bad).OrderBy(c => c.CardProperties.GroupID).ToArray();

    /// <summary>
    /// Half a second between cards and one more second after, so the pair check finishes before the
    /// next tap.
    /// </summary>
    static void Tap(params Component[] cards) { foreach (var c in cards) { UnityEngine.EventSystems.EventSystem.Click(c.gameObject); MiniGameRun.Do("wait 0.5"); } MiniGameRun.Do("wait 1"); }

    [Fact]
    public void MemoryGame()
    {
        MiniGameRun.Slot();
        MiniGameRun.Only("MemoryCardGame");
        MiniGameRun.StarSpin();                     // the MINI_GAMES line opens the only unlocked game
        int coins = MiniGameRun.Coins;
        Assert.Contains("window Memory Game Window", MiniGameRun.Look());
        MiniGameRun.Do("click MemoryStart", "wait 9");
        var settings = Object.FindObjectOfType<MemoryGame.models.ModelMemoryGameSettings>();
        var good = Cards(false);
        // Five good pairs (10 cards) and 2 bad cards.
        Assert.Equal(10, good.Length);
        Assert.Equal(2, Cards(true).Length);
        Assert.All(good, c => Assert.False(c.IsFaceUp));
        Tap(good[0], good[2]);                      // a mismatch flips back
        Assert.False(good[0].IsFaceUp || good[2].IsFaceUp);
        Tap(good[0], good[1]);                      // group 0 (10 coins), streak 1 -> 2
        Tap(good[2], good[3]);                      // group 1 (20 coins), streak 2 -> 4
        // Group 0 gives 10 x 2 = 20 and group 1 gives 20 x 4 = 80, 100 in all.
        Assert.Equal(10 * 2 + 20 * 4, settings.CurrentCoins);
        Tap(good[4], good[6]);                      // a mismatch resets the streak
        Tap(good[4], good[5]);                      // 30 coins x 2
        // After the streak resets, group 2 pays 30 x 2 = 60, giving 100 + 60 = 160.
        Assert.Equal(100 + 60, settings.CurrentCoins);
        Tap(Cards(true)[0]);                        // a bad card ends it
        Assert.Contains("text MemoryFinalCoins: 160", MiniGameRun.Look());
        MiniGameRun.Do("wait 3", "click MemoryContinue", "wait 4");
        Assert.DoesNotContain("window Memory Game Window", MiniGameRun.Look());
        Assert.Equal(coins + 300, MiniGameRun.Coins);  // 160 points: the second bucket, 300 coins
    }
}
