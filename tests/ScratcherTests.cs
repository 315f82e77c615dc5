using System.IO;
using System.Linq;
using System.Reflection;
using DailyScratcher.API;
using DailyScratcher.Services;
using DailyScratcher.Views;
using UnityEngine;
using Xunit;

/// <summary>The Daily Scratcher on the Lobby: opened after login, tiles scratched through the Painter, prize, cooldown, retry.</summary>
public class ScratcherTests
{
    static string Do(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Host.Program.Execute(line, output);
        return output.ToString();
    }

    static string Look() { var output = new StringWriter(); Host.Program.Look(output); return output.ToString(); }

    // From the start to the logged-in lobby; a restart keeps the back end (the same device signs in again).
    static void Start(bool restart = false)
    {
        if (!restart) TestWorld.Fresh();
        UnityEngine.Purchasing.FakeStore.PayNextPurchases = false;
        foreach (var name in new[] { "_StoreController", "_StoreExtensionProvider" })
            typeof(UnityIAPPlugin.UnityIAPService).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Host.Program.Start();
        Do("wait 8");
    }

    static ScratcherElement[] Open()
    {
        Assert.Equal("", Do("click DailyScratcherButton"));
        return Object.FindObjectOfType<ScratcherBoardView>().elements.ToArray();
    }

    static DailyScratcherService Service => Object.FindObjectOfType<DailyScratcherService>();
    static bool Playable => Object.FindObjectOfType<ScratcherBoardView>().boardCanvasGroup.interactable;
    static string TimeLeft => Host.Program.Find("TimeLeft").GetComponent<TMPro.TMP_Text>().text;

    // A tap brings the tile to the focus panel; each stroke scratches one half of it (the focus target spans 340..740 x 1200..1600).
    static void Scratch(ScratcherElement tile, int strokes = 2)
    {
        Assert.Equal("", Do("click " + tile.name, "wait 0.6"));
        for (int i = 0; i < strokes; i++) Do("drag 380 " + (1300 + 200 * i) + " 700 " + (1300 + 200 * i));
        Do("wait 0.6");
    }

    // Four tiles with no three alike: the chances run out.
    static void Lose(ScratcherElement[] tiles)
    {
        foreach (var tile in tiles.GroupBy(t => t.scratcherData).SelectMany(g => g.Take(2)).Take(Service.maxChances)) Scratch(tile);
    }

    [Fact]
    public void AfterLoginThreeAlikeScratchedOpenPayTheirPrizeIntoTheBalance()
    {
        Start();
        var tiles = Open();
        Assert.True(Playable);
        var store = Object.FindObjectOfType<PlayFabDataStore>();
        int before = store.VirtualCurrency["CD"];
        var prize = tiles.GroupBy(t => t.scratcherData).First(g => g.Count() >= 3);
        foreach (var tile in prize.Take(3)) Scratch(tile);
        Do("wait 1");
        int after = before + prize.Key.currencyAward;
        Assert.Equal(after, store.VirtualCurrency["CD"]);
        Assert.Contains("text BankBalance: " + after.ToString("N0"), Look());
        Start(restart: true);
        Assert.Equal(after, Object.FindObjectOfType<PlayFabDataStore>().VirtualCurrency["CD"]);
    }

    [Fact]
    public void ATileRevealsOnlyOnceTheScratchedCoverageReachesTheThreshold()
    {
        Start();
        var tile = Open()[4];
        Scratch(tile, strokes: 1);
        var painter = Object.FindObjectOfType<Painter>();
        var mask = (Texture2D)typeof(Painter).GetField("maskTexture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(painter);
        // One stroke over the lower half: that half is scratched, the upper half is not, the tile stays covered.
        Assert.InRange(painter.Coverage, 0.45f, 0.7f);
        Assert.Equal(1f, mask.GetPixel(mask.width / 2, mask.height / 4).r);
        Assert.Equal(0f, mask.GetPixel(mask.width / 2, mask.height * 7 / 8).r);
        Assert.False(tile.show);
        Assert.True(tile.coverImage.enabled);
        // A short stroke at the upper left starts where it is put, not with a line from where the last one ended.
        Do("drag 380 1500 420 1500", "wait 0.6");
        Assert.Equal(0f, mask.GetPixel(mask.width * 7 / 8, mask.height * 9 / 16).r);
        Do("drag 420 1500 700 1500", "wait 0.6");
        Assert.True(tile.show);
        Assert.False(tile.coverImage.enabled);
    }

    [Fact]
    public void TheFirstStrokeStartsWhereItIsPutAndTheRevealedCoverGetsItsMaterialBack()
    {
        Start();
        var tile = Open()[4];
        var material = tile.coverImage.material;
        Do("click " + tile.name, "wait 0.6", "drag 660 1500 700 1500", "wait 0.6");
        var painter = Object.FindObjectOfType<Painter>();
        var mask = (Texture2D)typeof(Painter).GetField("maskTexture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(painter);
        Assert.Equal(0f, mask.GetPixel(mask.width / 2, mask.height * 3 / 8).r); // no line from the corner
        Do("drag 380 1300 700 1300", "drag 380 1500 700 1500", "wait 0.6");
        Assert.True(tile.show);
        Assert.Same(material, tile.coverImage.material);
    }

    [Fact]
    public void RunningOutOfChancesLocksItWithACooldownThatARestartKeepsAndAnUnpaidRetryLeaves()
    {
        Start();
        Lose(Open());
        Assert.False(Playable);
        Assert.StartsWith("23:59:", TimeLeft);
        var ticks = long.Parse(Object.FindObjectOfType<PlayFabDataStore>().UserData["DailyScratcherTimer"].Value);
        Assert.InRange(new System.DateTime(ticks) - System.DateTime.Now, System.TimeSpan.FromHours(23.9), System.TimeSpan.FromHours(24));

        Do("click RetryButton", "wait 2");
        Assert.False(Playable);
        Assert.True(Service.Locked);

        Start(restart: true);
        Open();
        Assert.False(Playable);
        Assert.StartsWith("23:59:", TimeLeft);
    }

    [Fact]
    public void APaidRetryUnlocksTheScratcherAndSavesTheCooldownAsOver()
    {
        Start();
        Lose(Open());
        UnityEngine.Purchasing.FakeStore.PayNextPurchases = true;
        Do("click RetryButton", "wait 2");
        Assert.True(Playable);
        Assert.Equal("00:00:00", TimeLeft);

        Start(restart: true);
        Open();
        Assert.True(Playable);
    }
}
