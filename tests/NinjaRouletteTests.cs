using System.Collections.Generic;
using System.IO;
using System.Linq;
using NinjaGame.view;
using RouletteGame.model;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>The Ninja and Roulette mini-games, offered from the slot machine and rewarded.</summary>
public class NinjaRouletteTests : System.IDisposable
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    public NinjaRouletteTests(ITestOutputHelper log) { this.log = log; System.Console.SetOut(console); }
    public void Dispose() => log.WriteLine(console.ToString());

    static NinjaGame.model.ModelNinjaGameSettings Ninja => Object.FindObjectOfType<NinjaGame.model.ModelNinjaGameSettings>();

    static IEnumerable<SlashableMovementNinjaGameView> Slashables(bool bomb) => Object.FindObjectsOfType<SlashableMovementNinjaGameView>()
        .Where(s => !s.isHit && (s.GetComponent<BombColliderView>() != null) == bomb);

    static bool OnScreen(Vector3 p) => p.x > 100 && p.x < 980 && p.y > 300 && p.y < 1700;

    /// <summary>Waits until a fruit (or a bomb) flies on screen away from the bombs, and swipes across it.</summary>
    static void Swipe(bool bomb)
    {
        for (int i = 0; i < 200; i++)
        {
            var target = Slashables(bomb).FirstOrDefault(s => OnScreen(s.transform.position)
                && (bomb || Slashables(true).All(b => Vector3.Distance(b.transform.position, s.transform.position) > 250)));
            if (target != null)
            {
                var p = target.transform.position;
                MiniGameRun.Do($"drag {p.x - 20} {p.y} {p.x + 20} {p.y}");
                return;
            }
            MiniGameRun.Do("wait 0.05");
        }
        Assert.Fail("nothing to slice");
    }

    static void StartNinja()
    {
        MiniGameRun.Slot(5);                        // a seed whose waves fly fruit clear of the bombs
        MiniGameRun.Only("SlasherGame");
        MiniGameRun.StarSpin();                     // the MINI_GAMES line opens the game and its splash
        Assert.Contains("button NinjaTapToStart", MiniGameRun.Look());
        MiniGameRun.Do("touch 540 960", "wait 1.5"); // tap anywhere to start
    }

    [Fact]
    public void NinjaGame()
    {
        StartNinja();
        int coins = MiniGameRun.Coins;
        var combos = new List<(int fruits, int points)>();
        Object.FindObjectOfType<ComboTrackerNinjaGameView>().OnComboComplete.AddListener((n, p) => combos.Add((n, p)));
        for (int i = 0; i < 4; i++) Swipe(false);
        MiniGameRun.Do("wait 1");
        Assert.Equal(Ninja.FruitsSlashed, combos.Sum(c => c.fruits));
        Assert.True(Ninja.FruitsSlashed >= 4);
        Assert.Contains(combos, c => c.fruits > 1);
        // A combo scores points per fruit times the number of fruits: its fruits' summed points.
        Assert.Equal(combos.Sum(c => c.points), Ninja.Points);
        MiniGameRun.Do("wait 30");                  // the timer ends it
        int points = Ninja.Points;
        Assert.Contains("text NinjaFinalScore: " + points, MiniGameRun.Look());
        MiniGameRun.Do("touch 540 960", "wait 3");
        Assert.DoesNotContain("window Ninja Game Window", MiniGameRun.Look());
        var buckets = Ninja.MiniGameRewardBuckets;
        Assert.Equal(coins + buckets[MiniGameRewardBucket.GetIndOfWin(points, buckets)].RewardAmount, MiniGameRun.Coins);
    }

    [Fact]
    public void NinjaBombEndsTheGame()
    {
        StartNinja();
        int coins = MiniGameRun.Coins;
        Swipe(false);
        MiniGameRun.Do("wait 1");
        int points = Ninja.Points;
        Swipe(true);
        MiniGameRun.Do("wait 2");
        Assert.Equal(points - 50, Ninja.Points);   // the bomb's points (-50)
        Assert.Contains("text NinjaFinalScore", MiniGameRun.Look());
        float timeLeft = Ninja.GameCurrentDuration;
        MiniGameRun.Do("wait 5");
        Assert.Equal(timeLeft, Ninja.GameCurrentDuration);          // the timer stopped
        Assert.Empty(Object.FindObjectsOfType<SlashableMovementNinjaGameView>().Where(s => !s.isHit && OnScreen(s.transform.position)));   // nothing spawns
        MiniGameRun.Do("touch 540 960", "wait 3");
        Assert.Equal(coins + 50, MiniGameRun.Coins); // below zero: the first bucket
    }

    static ModelRouletteGameSettings Roulette => Object.FindObjectOfType<ModelRouletteGameSettings>();

    static void StartRoulette()
    {
        MiniGameRun.Slot();
        MiniGameRun.Only("RouletteWheel");
        MiniGameRun.StarSpin();
        Assert.Contains("window Roulette Game Window", MiniGameRun.Look());
        MiniGameRun.Do("click RouletteStart", "wait 2");
    }

    [Fact]
    public void RouletteGame()
    {
        // The board's art comes from the bundle file in the bundle folder (GAME_BUNDLE_PATH).
        TestWorld.WithBundleFolder(dir =>
        {
            Directory.CreateDirectory(Path.Combine(dir, "minigames"));
            File.WriteAllBytes(Path.Combine(dir, "minigames/roulette"), new byte[1]);
            StartRoulette();
        });
        Assert.NotNull(Host.Program.Find("RouletteBoardArt").GetComponent<UnityEngine.UI.Image>().sprite);
        int coins = MiniGameRun.Coins;
        Assert.Contains("text RouletteSpinsLeft: 3", MiniGameRun.Look());
        for (int i = 0; i < 10 && Roulette.CurrentSpins > 0; i++)
            MiniGameRun.Do("click RouletteSpin", "wait 6");
        int won = Roulette.CurrentCoins;
        var buckets = Roulette.MiniGameRewardBuckets;
        MiniGameRun.Do("wait 8");                   // the end splash closes by itself
        Assert.DoesNotContain("window Roulette Game Window", MiniGameRun.Look());
        Assert.Equal(coins + buckets[MiniGameRewardBucket.GetIndOfWin(won, buckets)].RewardAmount, MiniGameRun.Coins);
    }

    [Theory]
    [InlineData(WedgeActionTypes.Bankrupt, 0, 0, 4, 3)]
    [InlineData(WedgeActionTypes.ExtraCoins, 50, 250, 4, 3)]      // 50 coins x multiplier 4
    [InlineData(WedgeActionTypes.ExtraMultiplier, 2, 50, 5, 3)]   // kept at the maximum, 5
    [InlineData(WedgeActionTypes.ExtraSpins, 1, 50, 4, 4)]
    [InlineData(WedgeActionTypes.LoseSpins, 5, 50, 4, 0)]         // never below zero: out of spins ends it
    [InlineData(WedgeActionTypes.GameOver, 0, 50, 4, 0)]
    public void RouletteWedgeAction(WedgeActionTypes action, int value, int coins, int multiplier, int spins)
    {
        StartRoulette();
        int bank = MiniGameRun.Coins;
        Roulette.CurrentMultiplier = 4;
        var wedge = new WedgeRouletteGameModel { WedgeActions = new[] { new WedgeActionsModel { ActionType = action, ActionValue = value } } };
        Object.FindObjectOfType<RouletteGame.view.WheelRouletteGameView>().OnLandedWedge.Invoke(wedge);   // the wheel stops on it
        Assert.Equal((coins, multiplier, spins), (Roulette.CurrentCoins, Roulette.CurrentMultiplier, Roulette.CurrentSpins));
        MiniGameRun.Do("wait 10");
        bool over = spins == 0;
        Assert.Equal(!over, MiniGameRun.Look().Contains("window Roulette Game Window"));
        Assert.Equal(bank + (over ? 100 : 0), MiniGameRun.Coins);   // 50 coins: the first bucket, paid once
    }
}
