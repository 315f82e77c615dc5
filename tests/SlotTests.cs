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

/// <summary>The slot machine, entered from the lobby: spin, nudge, stand, get paid; lines, bets, boosts, levels, help, splashes.</summary>
public class SlotTests
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    public SlotTests(ITestOutputHelper log) { this.log = log; System.Console.SetOut(console); }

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
        TestWorld.Fresh();
        Host.Program.Start(seed);
        Run("wait 8");
        before?.Invoke();
        Run("click ClassicSlot", "wait 4");
    }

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
        TestWorld.Fresh();
        Host.Program.Start();
        Run("wait 8");
        var lobby = Look();
        Assert.Contains("button TournamentSlot (disabled)", lobby);
        Assert.Contains("text LockText: Unlocks at Level 3", lobby);
        Run("click TournamentSlot", "wait 4");
        Assert.DoesNotContain("scene Tournament", Look());
    }

    [Fact]
    public void ALevel3PlayerPlaysTheTournamentSlotThenTheClassicOne()
    {
        TestWorld.Fresh();
        Host.Program.Start();
        Run("wait 8");
        Me.Stats["PlayerLevel"] = 3;
        Host.Program.Start();                           // the next start signs the level-3 player in
        Run("wait 8", "click TournamentSlot", "wait 4");
        Assert.StartsWith("scene Tournament", Look());
        Assert.Equal("Tournament", Object.FindObjectOfType<CoreSlotsView>().GameTitle);
        int coins = Me.Currency["CD"];
        Run("click Spin", "wait 3", "click Spin", "wait 5");
        Assert.NotEqual(coins, Me.Currency["CD"]);
        // No part of the game leads from a slot scene back to the lobby: the next start does, and the scene change
        // that loaded the tournament slot has let go, so the classic one loads.
        Host.Program.Start();
        Run("wait 8", "click ClassicSlot", "wait 4");
        Assert.StartsWith("scene Classic", Look());
    }

    [Fact]
    public void SpinNudgeStandAndGetPaid()
    {
        Enter();
        Assert.Equal(10500, Me.Currency["CD"]); // the login bonus, once
        Run("click Spin", "wait 3");
        Assert.Equal(2, Slot.CurrentState.StateID); // stopped: nudge the reels, then stand
        Assert.Equal(10485, Me.Currency["CD"]);   // SyncDataAndCheckIfCanSpin took the bet (both payout groups: 15)
        Assert.Equal("Plum / Cherry / Bell", Text("Reel1Rows").Split(" / ")[1] + " / " + Text("Reel2Rows").Split(" / ")[1] + " / " + Text("Reel3Rows").Split(" / ")[1]);
        Run("click Up3", "wait 5"); // Plum Cherry Plum: any combo of fruit pays 20, plus the skill bonus 5; the game stands on a win
        Assert.Equal(0, Slot.CurrentState.StateID);
        Assert.Equal(10510, Me.Currency["CD"]);   // UpdateUserCurrency added the win
        Assert.Equal("25", Me.Data["LastWinAmount"].Value);
        var won = Look();
        Assert.Contains("text LastWin: 25", won);
        Assert.Contains("text Credits: 10,510", won);
        Assert.Contains("WIN 25", won);
        Assert.Contains("text SkillMeter: 100 %", won);
        Run("click Spin", "wait 3", "click Spin", "wait 5"); // stand at once: a loss
        Assert.Equal(0, Slot.CurrentState.StateID);
        Assert.Equal(10495, Me.Currency["CD"]);
        var lost = Look();
        Assert.Contains("text Credits: 10,495", lost);
        Assert.DoesNotContain("text WinTextTMP", lost); // the last win's text is hidden
    }

    [Fact]
    public void AFailedSpinAndItsFailedRetryRefundTheBetAndStopTheReels()
    {
        Enter();
        typeof(PlayFabBackEnd).GetField("m_me", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(PlayFabBackEnd.Instance, null); // signed out: every call fails
        Run("click Spin", "wait 3");
        var look = Look();
        Assert.Contains("SPIN FAILED", look);
        Assert.Contains("text Credits: 10,500", look);
        Assert.Equal(0, Slot.CurrentState.StateID);
    }

    [Fact]
    public void AFailedSceneChangeLetsTheNextClickChangeScene()
    {
        TestWorld.Fresh();
        Host.Program.Start();
        Run("wait 8");
        var button = Host.Program.Find("ClassicSlot").GetComponent<ButtonView>();
        button.targetScene = "NoSuchScene";
        Run("click ClassicSlot", "wait 4");
        button.targetScene = "Classic";
        Run("click ClassicSlot", "wait 4");
        var look = Look();
        Assert.StartsWith("scene Classic", look);
        Assert.DoesNotContain("scene Loading", look);
    }

    [Fact]
    public void TooLittleCreditShowsTheOutOfCreditsSplash()
    {
        Enter(() => Me.Currency["CD"] = 5);
        Run("click Spin", "wait 2");
        var splash = Look();
        Assert.Contains("OUT OF CREDITS", splash);
        Assert.Equal(0, Slot.CurrentState.StateID);
        Assert.Contains("text Label: Wait", splash);
        Run("click SplashButton(Clone)", "wait 2"); // "Wait"
        Assert.DoesNotContain("OUT OF CREDITS", Look());
    }

    static string Centre => string.Join(" / ", new[] { "Reel1Rows", "Reel2Rows", "Reel3Rows" }.Select(r => Text(r).Split(" / ")[1]));
    const string FruitInGroup2 = "[{\"AdditionalCostForGroupBaseOnNumPaylines\":[10,10,10],\"PayoutIDsInGroups\":[0,1,2,5],\"RewardsActive\":true},"
        + "{\"AdditionalCostForGroupBaseOnNumPaylines\":[5,5,5],\"PayoutIDsInGroups\":[4,3],\"RewardsActive\":true}]";

    [Fact]
    public void ALevelUpShowsItsMessageAndUnlocksLinesAndBets()
    {
        Enter(() => Me.Stats["XP"] = 1490);
        Run("click Spin", "wait 3", "click Up3", "wait 5"); // a win of 25 through CheckIfThisIsAThresholdWin: level 3
        Assert.Equal(3, Me.Stats["PlayerLevel"]);
        Assert.Contains("text PlayerLevel: 3", Look());
        Run("click Spin", "wait 3", "click Spin", "wait 1"); // back in the ready state, the announcement
        var message = Look();
        Assert.Contains("NEW LEVEL!", message);
        Assert.Contains("3 Availible Paylines", message);
        Run("click SplashDismiss", "wait 2"); // closing it grants the level-up boosts
        Assert.Equal(3, Me.Inventory.Single(i => i.ItemId == "bomb_boost").RemainingUses);
        Run("click Lines", "wait 1", "click 3Lines", "wait 1", "click BetX2", "wait 1");
        var chosen = Look();
        Assert.Contains("text LineCount: 3", chosen);
        Assert.Contains("text TotalBet: 90", chosen); // base 15 x 3 lines x bet 2
        Run("click BetUp", "wait 1", "click LinesDown", "wait 1"); // bet 5 is locked at level 3; fewer lines reset the bet
        Assert.Contains("text TotalBet: 15", Look());
    }

    [Fact]
    public void LockedLinesAndBetsStayLockedAtLevelOne()
    {
        Enter();
        Run("click Lines", "wait 1", "click 3Lines", "click BetX5", "click LinesUp", "wait 1");
        var look = Look();
        Assert.Contains("button 3Lines (disabled)", look);
        Assert.Contains("text TotalBet: 15", look);
    }

    [Fact]
    public void PayoutGroupsToggleAndTheBestNudgeHint()
    {
        Enter();
        Run("click PayoutGroup2Toggle", "wait 1");
        Assert.Contains("text TotalBet: 10", Look()); // the second group's cost is gone
        Run("click PayoutGroup2Toggle", "wait 1");
        Assert.Contains("text TotalBet: 15", Look());
        Run("click Spin", "wait 0.5", "click PayoutGroup1Toggle", "wait 2.5"); // every group is locked while the reels spin
        Assert.Contains("text TotalBet: 15", Look());
        Run("click Spin", "wait 3", "click BestNudge", "wait 0.5", "click PayoutGroup1Toggle");
        Assert.Equal(3, Slot.CurrentState.StateID); // the hint shows; the spin and the groups are locked meanwhile
        Assert.Contains("text TotalBet: 15", Look());
        Assert.Single(Look().Split('\n'), l => l.StartsWith("  text NudgesCountText: ")); // the count, on the arrow it points to
        Run("click Spin", "wait 0.5");
        Assert.Equal(3, Slot.CurrentState.StateID);
        Run("wait 2");
        Assert.Equal(0, Slot.CurrentState.StateID);
    }

    [Fact]
    public void BoostsMultiplyAWinAndBombASymbol()
    {
        Enter(() => { Object.FindObjectOfType<AccountService>().GrantVirtualGood("Boosts", "gift", new[] { "multi_boost", "bomb_boost" }); Run("wait 1"); });
        Assert.Contains("text MultiBoostCount: 1", Look());
        Run("click MultiBoost", "wait 4", "click Spin", "wait 3", "click Up3", "wait 5");
        Assert.Contains("WIN 45", Look()); // 20 x 2 + the skill bonus 5
        Run("click Spin", "wait 3", "click BombBoost", "wait 1");
        Assert.Contains("BOMB BOOST", Look());
        var bombed = Host.Program.Find("Reel1Symbol3").GetComponent<Image>().sprite.name.Replace("Sym_", "");
        Run("click Reel1Symbol3", "wait 3");
        Assert.DoesNotContain(bombed, Text("Reel1Rows") + Text("Reel2Rows") + Text("Reel3Rows"));
        Assert.Empty(Me.Inventory); // both consumed
    }

    [Fact]
    public void HelpMenuPagesShowTheTitleDataTexts()
    {
        Enter();
        Run("click Help", "wait 1");
        Assert.Contains("Pick your lines and bet", Look());
        Run("click BoostsButton", "wait 1");
        Assert.Contains("The multi boost doubles your next win.", Look());
        Run("click LevelingButton", "wait 1");
        Assert.Contains("Every coin you win is XP.", Look());
        Run("click PaytableButton", "wait 1");
        Assert.Contains("PaytablePanel", string.Join(",", Host.Program.Find("HelpContent").GetComponentsInChildren<Transform>().Select(t => t.name)));
        Run("click HelpBackButton", "wait 1");
        Assert.DoesNotContain("window HelpMenuWindow", Look());
    }

    [Fact]
    public void BigWinAndMissedPayoutSplashesCloseByTheirTimers()
    {
        Enter(() => PlayFabBackEnd.Instance.SetTitleData("BigWinThreshold", "20"));
        Run("click Spin", "wait 3", "click Up3", "wait 1");
        Assert.Contains("BIG WIN!", Look());
        Run("wait 4");
        Assert.DoesNotContain("BIG WIN!", Look());

        Enter(() => PlayFabBackEnd.Instance.SetTitleData("PayoutGroups", FruitInGroup2));
        Run("click PayoutGroup2Toggle", "click Spin", "wait 3", "click Up3", "wait 1", "click Spin", "wait 1"); // stand on Plum Cherry Plum
        Assert.Equal("Plum / Cherry / Plum", Centre);
        Assert.Contains("MISSED PAYOUT", Look());
        Run("wait 4");
        Assert.DoesNotContain("MISSED PAYOUT", Look());
    }

    [Fact]
    public void FivePerfectScoresGiveAFreeSpin()
    {
        Enter(() => { Me.Data["ScoresFromLastFive"] = new PlayFab.ClientModels.UserDataRecord { Value = "[100,100,100,100,100]" }; });
        Run("click Spin", "wait 3", "click Up3", "wait 1");
        Assert.Contains("FREE SPIN!", Look());
        Run("click SplashDismiss", "wait 1");
        Assert.DoesNotContain("FREE SPIN!", Look());
        int credits = Me.Currency["CD"];
        Run("click Spin", "wait 3", "click Spin", "wait 1");
        Assert.Equal(credits, Me.Currency["CD"]); // the free spin took no bet
        Assert.Contains("FREE SPIN OVER", Look());
    }

    [Fact]
    public void ASlowWinAfterFourPerfectScoresGivesNoFreeSpin()
    {
        Enter(() => { Me.Data["ScoresFromLastFive"] = new PlayFab.ClientModels.UserDataRecord { Value = "[100,100,100,100,100]" }; });
        Run("click Spin", "wait 3", "wait 8", "click Up3", "wait 1"); // the skill score drops below 100
        Assert.DoesNotContain("FREE SPIN!", Look());
    }

    [Fact]
    public void TheJudgePaysTheHighestPayoutPerLineOfTheChosenLines()
    {
        Enter();
        var judge = Object.FindObjectOfType<ReelJudge>();
        var reels = Object.FindObjectOfType<ReelManager>();
        IDictionary<PayoutTypes, int> rewards = new Dictionary<PayoutTypes, int>();
        int Pay(int symbol, int lines)
        {
            reels.SetReelSymbols(Enumerable.Range(0, 3).Select(_ => Enumerable.Repeat(symbol, 16).ToArray()).ToArray());
            judge.GatherRewardsNonAlloc(reels, lines, ref rewards);
            return rewards.TryGetValue(PayoutTypes.CREDITS, out var credits) ? credits : 0;
        }
        Assert.Equal(500, Pay(6, 0));  // Seven Seven Seven on the centre line
        Assert.Equal(6, reels.GetReelSlot(0).GetSymbolViewFromOrigin(0).SymbolData.id); // the reels show what is judged
        Assert.Equal(1500, Pay(6, 1)); // three lines
        Assert.Equal(2500, Pay(6, 2)); // five lines
        Assert.Equal(40, Pay(0, 0));   // Cherry x3 (40) is paid, not also any fruit (20)
        Assert.Equal(0, Pay(7, 0));
        Assert.Equal(1, rewards[PayoutTypes.MINI_GAMES]);
        Run("click PayoutGroup2Toggle", "wait 1"); // Cherry x3's group is off: any fruit pays
        Assert.Equal(20, Pay(0, 0));
    }

    [Fact]
    public void TheWeightedDealerDealsByTheCatalogueFrequencies()
    {
        Enter();
        var dealer = new GameObject("Dealer").AddComponent<WeightedReelDealer>();
        dealer.SetSlotSettings(Object.FindObjectOfType<CoreSlotsSettings>());
        var deck = dealer.BuildDeck(new[] { 300, 300, 300 }).SelectMany(r => r).ToList();
        Assert.All(deck, id => Assert.InRange(id, 0, 7));
        Assert.True(deck.Count(id => id == 0) > 2 * deck.Count(id => id == 6)); // Cherry 10, Seven 2
    }

    [Fact]
    public void NudgesRunOutAtTheTitleDataLimitAndTheGameStands()
    {
        Enter(() => PlayFabBackEnd.Instance.SetTitleData("NudgesPerSpin", "3"));
        Run("click Spin", "wait 3", "click Up1", "wait 0.5", "click Up1", "wait 0.5"); // Bell stays on reel 3: no win
        Assert.Equal(2, Slot.CurrentState.StateID); // two nudges (the usual limit) are not the limit here
        var reel2 = Text("Reel2Rows");
        Run("click Up1", "click Up2", "wait 3"); // the third nudge is the last: the fourth is refused, the game stands
        Assert.Equal(reel2, Text("Reel2Rows"));
        Assert.Equal(0, Slot.CurrentState.StateID);
        Assert.Equal(10485, Me.Currency["CD"]);
    }

    [Fact]
    public void TheBetMultipliesTheLinePayoutAndTheTopBonusIsPaidOnTopForTheLine()
    {
        Enter(() => Me.Stats["XP"] = 1000); // level 2: bet x2
        Run("click BetX2", "wait 1", "click Spin", "wait 3", "click Up3", "wait 5"); // Plum Cherry Plum, as at bet 1 (25)
        Assert.Contains("WIN 45 + SKILL BONUS 5", Look()); // 20 x 2, then the line's top bonus 5
        Assert.Equal(10500 - 30 + 45, Me.Currency["CD"]);

        Enter(() => Me.Stats["XP"] = 1500, seed: 2); // level 3: three lines
        Run("click Lines", "wait 1", "click 3Lines", "wait 1", "click Spin", "wait 3", "click Up3", "wait 5");
        Assert.Equal("Plum Cherry Lemon, Orange Orange Cherry", string.Join(", ", new[] { 0, 2 }.Select(row => string.Join(" ",
            new[] { "Reel1Rows", "Reel2Rows", "Reel3Rows" }.Select(r => Text(r).Split(" / ")[row])))));
        Assert.Contains("WIN 56 + SKILL BONUS 16", Look()); // two fruit lines pay 20 each, and each its top bonus at three lines, 8
        Assert.Equal(10500 - 45 + 56, Me.Currency["CD"]);
    }
}
