/*
 * Plays Candy Catch and Whack-a-Mole end to end through Host.Program's typed commands. Each test
 * enters the slot scene through the statically imported MiniGameRun helpers, locks every game but
 * one, and opens that game with a rigged star spin. It then clicks, touches and waits by command,
 * and reads the `look` text, live scene objects and the coin balance. Candy Catch covers falling,
 * counting, combo, the loss on a third bad candy and the reward. Whack-a-Mole covers streak
 * scoring, strikes, the evil mole and the miss cross. Console output is captured for the whole
 * test so asserts can search it and Dispose can hand it to xUnit.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static MiniGameRun;

/// <summary>Candy Catch and Whack-a-Mole, offered from the slot machine and rewarded.</summary>
public class CandyWhackTests : System.IDisposable
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    /// <summary>
    /// From here on Console.Out is this writer, so engine messages printed during the test land in
    /// it; the Whack-a-Mole test searches it for "Exception".
    /// </summary>
    public CandyWhackTests(ITestOutputHelper log) { this.log = log; System.Console.SetOut(console); }
    public void Dispose() => log.WriteLine(console.ToString());

    /// <summary>
    /// Order matters: Slot resets the world and builds the scene that Only needs to find the
    /// manager, and StarSpin must come last so the offer sees only the chosen game unlocked.
    /// </summary>
    static void Open(string title)
    {
        Slot();
        Only(title);
        StarSpin();                                 // the MINI_GAMES line opens the only unlocked game
    }

    [Fact]
    public void CandyCatch()
    {
        Open("CandyCatchGame");
        int coins = Coins;
        Assert.Contains("window Candy Catch Window", Look());
        Do("click CandyStart", "wait 12.5");        // the splash fades; candies fall for about 11 s
        // Takes the candy with the greatest local y; after half a second its y must be smaller,
        // which shows candies move down rather than sit still.
        var candy = Object.FindObjectsOfType<CandyCatch.GoodCandy>().OrderByDescending(c => c.transform.localPosition.y).First();
        float y = candy.transform.localPosition.y;
        Do("wait 0.5");
        Assert.True(candy.transform.localPosition.y < y);
        // Do returns whatever the commands print, so an empty string means every clicked clone was
        // found. The expected counts are one combo candy (combo 1 -> 2, not counted as caught),
        // three good candies (caught 3) and one bad (bad 1).
        Assert.Equal("", Do("click ComboCandy(Clone)", "wait 1", "click GoodCandy(Clone)", "wait 1", "click GoodCandy(Clone)", "wait 1",
            "click GoodCandy(Clone)", "wait 1", "click BadCandy(Clone)", "wait 1"));
        var look = Look();
        Assert.Contains("text CandiesCaught: 3", look);
        Assert.Contains("text CandyCombo: 2", look);
        Assert.Contains("text BadCandiesCaught: 1", look);
        Do("wait 20");                              // the timer ends it: 3 good x combo 2
        Assert.Contains("text CandyFinalCoins: 6", Look());
        Do("click CandyContinue", "wait 4");
        Assert.DoesNotContain("window Candy Catch Window", Look());
        Assert.Equal(coins + 100, Coins);           // 6 points: the first bucket, 100 coins
        // Closing the game must also destroy every candy still on screen.
        Assert.Empty(Object.FindObjectsOfType<CandyCatch.CandyPiece>());
        StarSpin();                                 // a second round starts from zero
        look = Look();
        // Counters start over at caught 0 and combo 1, so nothing carries over from the first
        // round.
        Assert.Contains("text CandiesCaught: 0", look);
        Assert.Contains("text CandyCombo: 1", look);
    }

    [Fact]
    public void CandyCatchEndsOnTheThirdBadCandy()
    {
        Open("CandyCatchGame");
        // The waits space the clicks so a clone of each named kind is on screen when it is
        // clicked: one good candy, then two bad ones, which must not yet end the game.
        Do("click CandyStart", "wait 3", "wait 5", "click GoodCandy(Clone)", "wait 4.5", "click BadCandy(Clone)", "wait 5",
            "click BadCandy(Clone)", "wait 5");
        Assert.DoesNotContain("CandyFinalCoins", Look());
        Do("click BadCandy(Clone)", "wait 3");      // CandiesToLose 3: over before the timer
        // Only the one good candy counts, at combo 1: 1 x 1 = 1.
        Assert.Contains("text CandyFinalCoins: 1", Look());
        Do("click GoodCandy(Clone)", "wait 1");     // input stops
        // Reads the Text component directly: the click after the end must leave the count at 1.
        Assert.Equal("1", Host.Program.Find("CandiesCaught").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void ACandyTappedTwiceCountsOnceAndNoneCountsAfterTheTimer()
    {
        Open("CandyCatchGame");
        Do("click CandyStart", "wait 5");
        var candy = Object.FindObjectsOfType<CandyCatch.GoodCandy>().First();
        // Two taps on the same candy 0.1 s apart must count only once.
        Do("click " + candy.name, "wait 0.1", "click " + candy.name, "wait 1");
        Assert.Contains("text CandiesCaught: 1", Look());
        // Polls up to 400 x 0.1 s = 40 s until the end panel shows.
        for (int i = 0; i < 400 && !Look().Contains("CandyFinalCoins"); i++) Do("wait 0.1");
        var left = Object.FindObjectsOfType<CandyCatch.CandyPiece>().ToArray();
        Assert.NotEmpty(left);
        // Clicks the leftover pieces directly through the event system, by object rather than by
        // name; the counters must not move after the timer.
        foreach (var piece in left) UnityEngine.EventSystems.EventSystem.Click(piece.gameObject); // the game window still shows
        Do("wait 0.1");
        Assert.Contains("text CandiesCaught: 1", Look());
        Assert.Contains("text BadCandiesCaught: 0", Look());
    }

    /// <summary>
    /// Ordered by name so the same mole keeps the same index from one call to the next.
    /// </summary>
    static Mole[] Moles => Object.FindObjectsOfType<Mole>().OrderBy(m => m.name).ToArray();

    /// <summary>Waits for a mole to pop up (not an evil one unless asked) and taps it.</summary>
    static Mole Hit(bool evil = false)
    {
        // The loop's increment waits 0.1 s after each failed look, so a mole has up to 10 s to
        // come up; the type test keeps evil moles out unless evil is true, and evil ones only when
        // it is.
        for (int i = 0; i < 100; i++, Do("wait 0.1"))
            if (Moles.FirstOrDefault(m => m._up && (m.currentType == Mole.MoleType.Evil) == evil) is Mole mole)
            {
                Do("click " + mole.name);
                return mole;
            }
        throw new Xunit.Sdk.XunitException("no mole came up");
    }

    /// <summary>
    /// Indexes by the enum's ordinal: ordinals 0, 1 and 2 give 1, 2 and 5, and any ordinal of 3 or
    /// more throws IndexOutOfRangeException.
    /// </summary>
    static int Multiplier(Mole.MoleType type) => new[] { 1, 2, 5 }[(int)type];

    [Fact]
    public void WhackAMole()
    {
        Open("WhackAttack");
        int coins = Coins;
        Assert.Contains("text RareMole: = 5", Look());
        Do("touch 540 960", "wait 0.5");            // the start panel takes a tap on the middle mole before Start
        Assert.DoesNotContain("Exception", console.ToString());
        Assert.Contains("text WhackScore: 0", Look());
        Assert.Contains("text WhackStrikes: 0", Look());
        Do("click WhackStart", "wait 3");           // ready, go
        var panel = Host.Program.Find("WhackAMoleStartPanel").GetComponent<WhackAMoleStartPanelView>().AudioSource;
        Assert.False(panel.isPlaying);              // the start panel's music fades out, not the game's sounds
        // The game view's own AudioSource must stay at full volume 1.
        Assert.Equal(1f, Object.FindObjectOfType<WhackAMoleView>().GetComponent<AudioSource>().volume);
        int score = 0;
        for (int streak = 1; streak <= 3; streak++)
        {
            var mole = Hit();
            // The streak multiplier is streak + 1, so three common moles give 1 x 2 + 1 x 3 + 1 x
            // 4 = 9, and the shown multiplier after the third hit is 4.
            score += Multiplier(mole.currentType) * (streak + 1);
            Assert.Contains("text WhackScore: " + score, Look());
            Assert.Contains("text WhackMultiplier: " + (streak + 1), Look());
            // A normal mole that is hit stays under "Moles"; an evil one is moved under "AlienHit"
            // (see the next test).
            Assert.Equal("Moles", mole.transform.parent.name);
        }
        Do("wait 30");                              // the timer ends it
        Assert.Contains("text WhackFinalScore: " + score, Look());
        Do("click WhackContinue", "wait 2");
        Assert.DoesNotContain("window Whack A Mole Window", Look());
        // At most 5 x (2 + 3 + 4) = 45 points, and the test expects the first bucket's 100 coins.
        Assert.Equal(coins + 100, Coins);
    }

    [Fact]
    public void WhackAMoleStreakStrikesAndEvilMole()
    {
        Open("WhackAttack");
        Do("click WhackStart", "wait 3");
        Hit();
        Do("wait 0.5");
        // Four holes that are down right now; clicking them can only miss.
        var empty = Moles.Where(m => !m._up).Take(4).ToArray();
        Do("click " + empty[0].name);               // an empty hole: a strike, the streak is lost
        Assert.Contains("text WhackMultiplier: 1", Look());
        Assert.Contains("text WhackStrikes: 1", Look());
        // The second and third strikes still leave the game running.
        Do("click " + empty[1].name, "click " + empty[2].name);
        Assert.DoesNotContain("WhackFinalScore", Look());
        Do("click " + empty[3].name, "wait 1");     // MaxStrikes 3: the fourth ends it
        Assert.Contains("text WhackStrikes: 4", Look());
        Assert.Contains("WhackFinalScore", Look());
        Do("click WhackContinue", "wait 2");

        // Changes the live settings object, so the next round spawns only evil moles without
        // restarting the world.
        var settings = (WhackAMoleSettings)Manager["WhackAttack"].MinigameSettings;
        settings.CommonSpawnFreq = settings.UncommonSpawnFreq = settings.RareSpawnFreq = 0;   // only evil moles
        // WhackAttack is still the only unlocked game, so this spin offers it again.
        StarSpin();
        Do("click WhackStart", "wait 3");
        Assert.Equal("AlienHit", Hit(evil: true).transform.parent.name);
        Do("wait 1");
        // One second after the evil hit the end panel must not show yet; it comes about 3 s after
        // the hit, with score 0.
        Assert.DoesNotContain("WhackFinalScore", Look());
        Do("wait 2");                               // the end panel after DelayAfterAlien
        Assert.Contains("text WhackFinalScore: 0", Look());
    }

    [Fact]
    public void ASecondMissOnAHoleShowsItsCrossAgain()
    {
        Open("WhackAttack");
        Do("click WhackStart", "wait 3");
        // A hole that is down now, so the first click is a miss and shows its cross.
        var hole = Moles.First(m => !m._up);
        Do("click " + hole.name, "wait 1.5");       // the cross fades out
        // Waits up to 10 s while a mole is up in that hole, so the second click is a miss as well.
        for (int i = 0; i < 100 && hole._up; i++) Do("wait 0.1");
        Do("click " + hole.name);
        // A second miss must set the cross back to full alpha 1 after the first fade.
        Assert.Equal(1f, hole.Ximage.crossFadeAlpha);
    }
}
