/*
 * End-to-end tests that start the game host in a fresh test world, drive its UI through text
 * commands such as click, type and wait, and assert on a text rendering of the scene. Most tests
 * reach the signed-in lobby through Lobby, which sets how far off the next tournament is before
 * the program starts, and Join goes on into a ready tournament room. Several tests reach past the
 * UI into the back end's account, the tournament data or the panel mediator to set up edge cases
 * directly. Console output is captured per test so a timeout can print it with the scene, and
 * every test stops the tournament server when disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using PlayFab;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using Zalvelix.ZalneZo.Mediators;

/// <summary>Tournaments (schedule, tickets, joining, play, keep-alive) and the lobby's geo leaderboards.</summary>
public class TournamentTests : IDisposable
{
    /// <summary>
    /// Holds everything written to the console during the test; Until appends it to its timeout
    /// message.
    /// </summary>
    readonly StringWriter console = new StringWriter();
    /// <summary>
    /// Redirecting in the constructor gives each test instance its own capture.
    /// </summary>
    public TournamentTests() => Console.SetOut(console);
    /// <summary>
    /// Runs after every test, including those that never started a tournament, and after the
    /// keep-alive test has already stopped it once.
    /// </summary>
    public void Dispose() => GameServer.TournamentServer.Stop();

    /// <summary>
    /// Executes each command in order against the host and returns only what those commands
    /// printed, since a fresh writer collects it.
    /// </summary>
    string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Host.Program.Execute(line, output);
        return output.ToString();
    }

    /// <summary>
    /// Renders the current scene as text; assertions search it for lines such as "text Name:
    /// value", "button Name" or "window Name", with "(disabled)" after a disabled button.
    /// </summary>
    string Look() { var w = new StringWriter(); Host.Program.Look(w); return w.ToString(); }

    // Sockets are real: step the loop until the condition holds.
    void Until(Func<bool> done, float seconds = 10)
    {
        // The limit counts simulated seconds, not wall time: each pass adds one fixed step and
        // sleeps 1 ms of real time, so sockets get real time to deliver between steps.
        for (float t = 0; !done() && t < seconds; t += PlayerLoop.FixedStep) { Thread.Sleep(1); PlayerLoop.Step(); }
        // done is checked once more so a condition met on the last step still passes; the failure
        // message carries the scene and the captured console.
        Assert.True(done(), "timed out\n" + Look() + console);
    }

    static PlayFabBackEnd.Account Me => PlayFabBackEnd.Instance.Me;
    /// <summary>
    /// Looked up anew on each access, so it always reflects the scene as it currently stands.
    /// </summary>
    static TournamentData Data => UnityEngine.Object.FindObjectOfType<TournamentContext>().tournamentData;
    static TournamentPanelMediator Panel => UnityEngine.Object.FindObjectOfType<TournamentPanelMediator>();

    /// <summary>From the start to the signed-in lobby, the next tournament about `minutes` from now (join window: the title data's 300 s).</summary>
    void Lobby(int? minutes = 3)
    {
        TestWorld.Fresh();
        // Must be set after the fresh world and before Start; null leaves the title data's own
        // schedule, as the schedule test needs.
        PlayFabBackEnd.TournamentInMinutes = minutes;
        Host.Program.Start();
        // The later lobby assertions rely on these eight seconds for sign-in and the lobby to
        // load.
        Run("wait 8");
    }

    void Join()
    {
        Lobby();
        // The default three-minute start falls inside the 300 s join window, so
        // JoinTournamentButton is enabled here, unlike in the ten-minute countdown test.
        Run("click EnterTournamentButton", "wait 1", "click JoinTournamentButton", "wait 1", "click JoinRoomButton");
        Until(() => Look().Contains("Ready!"));
    }

    [Fact]
    public void PanelShowsTheCountdownAndSpendsATicketOnAnEntry()
    {
        Lobby(10);
        // Ten minutes out shows 0:10:xx, or 0:09:xx once startup has taken some seconds.
        Assert.Matches("text TimerStatus: STARTS IN 0:(09|10):\\d\\d", Look());
        Assert.Contains("button EnterTournamentButton", Look());
        Run("click EnterTournamentButton", "wait 1");
        Assert.Contains("button JoinTournamentButton (disabled)", Look());
        // Entering spends the one TK the account starts with (the store test waits for it to be
        // 1), and the entry item is then held in the tournament data.
        Assert.Equal(0, Me.Currency["TK"]);
        Assert.Equal("TournementEntry", Data.EntryTicket.ItemId);
    }

    [Fact]
    public void TheJoinWindowFollowsTheTitleData() => TestWorld.WithTitleData("{\"TimeForJoinInSec\": \"120\"}", () =>
    {
        Lobby(3);                                       // about 3 minutes off: outside a 2-minute window
        // The minutes read 02 or 03 because startup eats into the three minutes.
        Assert.Matches("text TimerStatus: STARTS IN 0:0[23]", Look());
        Lobby(1);                                       // about a minute off: inside it
        Assert.Contains("text TimerStatus: Join! STARTS IN", Look());
    });

    [Fact]
    public void WithNoTicketBuyOpensTheStore()
    {
        TestWorld.Fresh();
        Host.Program.Start();
        // Currency reads throw PlayFabException until the account is loaded, so the loop treats
        // that as not ready yet.
        Until(() => { try { return Me.Currency["TK"] == 1; } catch (PlayFabException) { return false; } });
        // Zeroed before the lobby finishes loading, so the panel offers BuyTicketButton instead of
        // entry.
        Me.Currency["TK"] = 0;
        Run("wait 8", "click BuyTicketButton", "wait 1");
        Assert.Contains("window StoreWindow", Look());
    }

    [Fact]
    public void JoinWithAGeneratedOrTypedName()
    {
        Lobby();
        Run("click EnterTournamentButton", "wait 1", "click JoinTournamentButton", "wait 1");
        var output = Look();
        Assert.Contains("window TournamentLoginWindow", output);
        // The suggested name is letters followed by digits.
        Assert.Matches("inputfield DisplayNameField \\[[A-Za-z]+\\d+\\]", output);
        Run("type DisplayNameField no way!", "click JoinRoomButton", "wait 1");
        Assert.Contains("Invalid Username, please try again.", Look());
        // The signed-in account lives in the private field m_me; it is saved so it can be put back
        // after the lost-session case.
        var session = typeof(PlayFabBackEnd).GetField("m_me", BindingFlags.NonPublic | BindingFlags.Instance);
        var account = session.GetValue(PlayFabBackEnd.Instance);
        session.SetValue(PlayFabBackEnd.Instance, null); // the name check fails: Join can be pressed again
        Run("type DisplayNameField LuckyTester", "click JoinRoomButton", "wait 1");
        Assert.Contains("Connection failed, please check your connection.", Look());
        // Carriage returns are stripped so the newline right after the name proves the button
        // carries no "(disabled)" suffix.
        Assert.Contains("button JoinRoomButton\n", Look().Replace("\r", ""));
        session.SetValue(PlayFabBackEnd.Instance, account);
        var entry = Me.Inventory.Single(i => i.ItemId == "TournementEntry");
        Me.Inventory.Remove(entry); // the server refuses a join with no entry: Join can be pressed again
        Run("click JoinRoomButton");
        // The refusal arrives over the socket, so the test steps the loop until it shows rather
        // than waiting a fixed time.
        Until(() => Look().Contains("No tournament entry."));
        Assert.Contains("button JoinRoomButton\n", Look().Replace("\r", ""));
        Me.Inventory.Add(entry);
        Run("click JoinRoomButton");
        Until(() => Look().Contains("Ready!"));
        Assert.DoesNotContain("window TournamentLoginWindow", Look());
        Assert.DoesNotContain("JoinTournamentButton", Look());
        Assert.Equal("LuckyTester", Me.DisplayName);
        // A successful join consumes the entry, leaving EntryTicket null.
        Assert.Null(Data.EntryTicket);
    }

    [Fact]
    public void PlayATournamentInTheSlotMachine()
    {
        // A 1 s start delay and a 20 s duration keep the game short; finally sets them back to 10
        // and 120 even if an assertion fails.
        GameServer.TournamentServer.StartDelay = 1;
        GameServer.TournamentServer.Duration = 20;
        try
        {
            Join();
            Run("click ClassicSlot");
            // Kept as a function so each call searches the scene again, since the slot mediator
            // appears only after the click loads it.
            var slots = (Func<CoreSlotsMediator>)(() => UnityEngine.Object.FindObjectOfType<CoreSlotsMediator>());
            Until(() => slots() != null && slots().CurrentMode is TournamentGameMode);
            Assert.Equal(GameServer.TournamentServer.StartingCurrency, slots().CurrentMode.Currency);
            // Coins before play, so the prize can be checked as a rise of at least 50000.
            int coins = Me.Currency["CD"];
            Run("click Spin", "wait 3", "click Down2", "wait 5"); // Cherry Bell Cherry, nudged to Cherry Lemon Cherry: any fruit pays 20
            Until(() => Look().Contains("text TournamentRank: RANK 1"));
            Run("wait 1");
            Assert.Contains("text TournamentScore: 20", Look());
            Assert.Contains("text TournamentLeader: " + Me.DisplayName, Look()); // the name joined with, as the back end holds it
            Run("click LeaderboardRewardsToggle", "wait 1");
            Assert.Contains("text Place: 10th", Look()); // the board is padded with bots to ten rows
            // Eleven players scoring 100 down to 90 are fed straight to the panel to test a board
            // longer than ten rows.
            var eleven = Enumerable.Range(0, 11).Select(i => new LeaderboardEntry { PlayerId = "P" + i, PlayerName = "P" + i, ScoreValue = 100 - i }).ToList();
            Panel.UpdateLeaderboards(new ServerUpdatedLeaderboardMessage { ThisPlayerData = eleven[0], TopPlayers = eleven, SurroundingPlayers = new List<LeaderboardEntry>() });
            Run("wait 1");
            Assert.Contains("text Place: 11th", Look()); // a longer board gets its rows and stays shown
            Run("click LeaderboardRewardsToggle", "wait 1");
            Assert.Contains("text Amount: x 50000", Look());
            // Thirty simulated seconds cover the 1 s delay plus the 20 s tournament.
            Until(() => Look().Contains("You finished in 1st place!"), 30);
            Run("wait 1");
            Assert.Contains("x 50000", Look());
            // By the time the result is shown, the client is no longer connected.
            Assert.False(NetworkingSettingsOf().Client.isConnected);
            // The slot goes back to standard play and the coins rise by at least the 50000 prize.
            Until(() => slots().CurrentMode is StandardGameMode && Me.Currency["CD"] >= coins + 50000);
            Assert.Contains("button BuyTicketButton", Look()); // the entry was spent on joining
        }
        finally { GameServer.TournamentServer.StartDelay = 10; GameServer.TournamentServer.Duration = 120; }
    }

    static NetworkingSettings NetworkingSettingsOf() => UnityEngine.Object.FindObjectOfType<NetworkingContext>().networkSettings;

    [Fact]
    public void KeepAlivePingsRunUntilTheServerIsLost()
    {
        var pings = new List<bool>();
        Lobby();
        // The listener's first argument records whether each ping is the first; the second is
        // ignored.
        Panel.SendPingToServerSignal.AddListener((first, _) => pings.Add(first));
        Run("click EnterTournamentButton", "wait 1", "click JoinTournamentButton", "wait 1", "click JoinRoomButton");
        Until(() => pings.Count == 1);
        Assert.True(pings[0]);
        // Up to 70 simulated seconds are allowed for the third ping, which must not be flagged as
        // first.
        Until(() => pings.Count == 3, 70);
        Assert.False(pings[2]);
        // Stopping the server mid-session must make the client report the failure, return to the
        // login window and disconnect.
        GameServer.TournamentServer.Stop();
        Until(() => Look().Contains("Connection failed, please check your connection."));
        Assert.Contains("window TournamentLoginWindow", Look());
        Assert.False(NetworkingSettingsOf().Client.isConnected);
    }

    [Fact]
    public void GeoLeaderboardsAndATicketBoughtWithCoins()
    {
        TestWorld.Fresh();
        Host.Program.Start();
        // Me throws PlayFabException until the account is loaded.
        Until(() => { try { return Me != null; } catch (PlayFabException) { return false; } });
        // Set before the lobby loads, so its board is built with this score.
        Me.Stats["geo_Global_Score"] = 5000;
        Run("wait 8");
        var output = Look();
        Assert.Contains("text Player: AceHigh", output);
        Assert.Contains("text Points: 5000", output);
        Run("click TournamentTicketsButton", "wait 3");
        output = Look();
        Assert.Contains("window TournamentPopUpWindow", output);
        Assert.Contains("text PrizeValue: Prize: 10000 coins", output);
        Assert.Contains("text YourTickets: 0", output);
        var you = Host.Program.Find("YouRank").GetComponent<LeaderboardRankElement>();
        Assert.True(you.gameObject.activeInHierarchy);
        Assert.Equal("6", you.UserRank.text);
        int coins = Me.Currency["CD"];
        Run("click BuyTicketWithCoins", "wait 1");
        Assert.Contains("You bought a tournament ticket for 500 coins!", Look());
        Assert.Contains("text YourTickets: 1", Look());
        // The 500 coins come off the account's CD balance, and the ticket lands in the inventory
        // as an entry item.
        Assert.Equal(coins - 500, Me.Currency["CD"]);
        Assert.Contains(Me.Inventory, i => i.ItemId == "TournementEntry");
    }

    [Fact]
    public void MessagesRoundTripThroughTheWire()
    {
        var board = new List<LeaderboardEntry> { new LeaderboardEntry { PlayerId = "A", PlayerName = "Ann", Position = 0, ScoreValue = 70 } };
        // Each message is serialized and read back, then its fields are compared as one tuple.
        var end = RoundTrip(new TournamentEndMessage { Position = 2, Amount = 3, ItemID = "multi_boost", ThisPlayerData = board[0], TopPlayers = board, SurroundingPlayers = board });
        Assert.Equal((2, 3, "multi_boost", "Ann", 70), (end.Position, end.Amount, end.ItemID, end.TopPlayers[0].PlayerName, end.ThisPlayerData.ScoreValue));
        var start = RoundTrip(new TournamentStartMessage { TournamentRewards = new[] { new TournamentReward { Amount = 5, ItemID = "coins" } }, TournamentTimeInSec = 90.5f, StartingCurrency = 700 });
        Assert.Equal((90.5f, 700, 5, "coins"), (start.TournamentTimeInSec, start.StartingCurrency, start.TournamentRewards[0].Amount, start.TournamentRewards[0].ItemID));
        var joined = RoundTrip(new PlayerJoinedRoomMessage { Succeeded = true, FailMessage = "", PlayerId = "P", PlayersInRoom = 300 });
        Assert.Equal((true, "P", 300), (joined.Succeeded, joined.PlayerId, joined.PlayersInRoom));
    }

    /// <summary>
    /// Writes with the message's own Serialize, then ReadMessage builds a new T and deserializes
    /// into it from the same bytes, which is why T needs a parameterless constructor.
    /// </summary>
    static T RoundTrip<T>(T message) where T : MessageBase, new()
    {
        var writer = new NetworkWriter();
        message.Serialize(writer);
        return new NetworkMessage { reader = new NetworkReader(writer.ToArray()) }.ReadMessage<T>();
    }

    [Fact]
    public void TheLeaderboardIsPaddedWithBotsBelowTheLastPlayer()
    {
        Lobby();
        // Each entry's id and name are "P" followed by its score, so 900, 600 and 300 give P900,
        // P600 and P300.
        LeaderboardEntry E(int score) => new LeaderboardEntry { PlayerId = "P" + score, PlayerName = "P" + score, ScoreValue = score };
        var message = new ServerUpdatedLeaderboardMessage { ThisPlayerData = E(300), TopPlayers = new List<LeaderboardEntry> { E(900), E(600), E(300) }, SurroundingPlayers = new List<LeaderboardEntry>() };
        ServerUpdatedLeaderboardMessage heard = null;
        Panel.GetTournamentRunningInfo.AddListener(m => heard = m);
        // Bots are generated first; the assertions expect numEntriesMin to pad the board to ten
        // rows.
        Panel.GenerateBotsList(Panel.numEntriesMin);
        Panel.UpdateLeaderboards(message);
        Assert.Equal(10, heard.TopPlayers.Count);
        // Three real players at 900, 600 and 300 leave seven bots at positions 3 to 9.
        var bots = heard.TopPlayers.Skip(3).ToList();
        Assert.Equal(Enumerable.Range(3, 7), bots.Select(b => b.Position));
        // Every bot scores below the lowest real player, 300, so it sits under the last player.
        Assert.All(bots, b => Assert.InRange(b.ScoreValue, 0, 299));
        // Bot scores must already be in descending order and their names distinct.
        Assert.Equal(bots.OrderByDescending(b => b.ScoreValue).Select(b => b.ScoreValue), bots.Select(b => b.ScoreValue));
        Assert.Equal(7, bots.Select(b => b.PlayerName).Distinct().Count());
    }

    [Fact]
    public void TheScheduleRunsEveryHalfHourFromTheHourTill23()
    {
        Lobby(null); // the title data's schedule
        var now = DateTime.Now;
        var times = Data.TournementEvents.Select(e => e.StartTime).ToList();
        // The first event falls at half past the current hour.
        var first = new DateTime(now.Year, now.Month, now.Day, now.Hour, 30, 0);
        Assert.Equal(first, times[0]);
        // Zip pairs each start time with the one before it, so each gap must be exactly 30
        // minutes.
        Assert.All(times.Skip(1).Zip(times), p => Assert.Equal(TimeSpan.FromMinutes(30), p.First - p.Second));
        // The last start must fall between 23:00 and 23:30 of today.
        Assert.True(times.Last() >= new DateTime(now.Year, now.Month, now.Day, 23, 0, 0) && times.Last() < new DateTime(now.Year, now.Month, now.Day, 23, 30, 1));
    }

    [Fact]
    public void JoinOpensOnlyInsideTheJoinWindow()
    {
        Lobby(10);
        Run("click EnterTournamentButton", "wait 1");
        Assert.Contains("button JoinTournamentButton (disabled)", Look());
        // Widening the window to 30 minutes puts the tournament ten minutes out inside it, and
        // within a second the panel shows Join and enables the button without a reload.
        Data.TimeForJoinInSec = 1800;
        Run("wait 1");
        Assert.Matches("text TimerStatus: Join! STARTS IN \\d+:\\d\\d", Look());
        Assert.Contains("button JoinTournamentButton\n", Look().Replace("\r", ""));
    }
}
