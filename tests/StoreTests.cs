/*
 * Plays the coin store from a fresh start: each test reaches the signed-in lobby through Lobby,
 * then drives the game with host command lines and reads back its text description. Purchases pass
 * through FakeStore and the PlayFab back end, and a test can replace the back end's receipt check,
 * PlayFabBackEnd.IsIssuedReceipt. Coin balances are compared on both sides, Data being the
 * client's PlayFabDataStore and Me the back end's account. The constructor captures Console output
 * into console, so messages the game writes can be asserted on.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using QRCoder;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityIAPPlugin;
using Xunit;
using Xunit.Abstractions;
using ZXing;

/// <summary>The coin store, rewarded ads, push messages and QR codes, from the start.</summary>
public class StoreTests
{
    readonly ITestOutputHelper log;
    readonly StringWriter console = new StringWriter();
    /// <summary>
    /// Redirecting Console here sends each test's game logging into console, which the assertions
    /// on failure and scanner messages read.
    /// </summary>
    public StoreTests(ITestOutputHelper log) { this.log = log; Console.SetOut(console); }

    /// <summary>
    /// Looked up on each access, so it finds the data store of the world the current test built.
    /// </summary>
    static PlayFabDataStore Data => UnityEngine.Object.FindObjectOfType<PlayFabDataStore>();
    static PlayFabBackEnd.Account Me => PlayFabBackEnd.Instance.Me;
    /// <summary>
    /// Milliseconds since the Unix epoch, the same unit as the lastRewardTime values the tests
    /// write and compare.
    /// </summary>
    static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>
    /// Runs each line as a host command in order, all writing to one writer, and returns the
    /// combined text; a final "look" line therefore yields the description after the earlier
    /// commands.
    /// </summary>
    string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Host.Program.Execute(line, output);
        return output.ToString();
    }

    string Look() { var w = new StringWriter(); Host.Program.Look(w); return w.ToString(); }

    /// <summary>From the start to the signed-in guest in the lobby, with fresh back ends and a fresh billing store.</summary>
    void Lobby()
    {
        TestWorld.Fresh();
        Host.Program.Start();
        Run("wait 8");
        // The wait must be long enough for sign-in; the assertion confirms the guest is logged in
        // before any test goes on.
        Assert.True(UnityEngine.Object.FindObjectOfType<AccountService>().UserLoggedIn);
    }

    static void Press(string productId)
    {
        // Single throws unless exactly one store entry has this product id, so a missing or
        // doubled pack fails here.
        var item = UnityEngine.Object.FindObjectsOfType<StoreData>().Single(d => d.IAPId == productId);
        Assert.True(UnityEngine.EventSystems.EventSystem.Click(item.PurchaseButton.gameObject));
    }

    /// <summary>
    /// C2 uses the current culture's currency symbol with two decimals, for example 0.99 gives
    /// $0.99 under en-US; building the expected text the same way keeps the checks independent of
    /// culture.
    /// </summary>
    static string Price(float dollars) => dollars.ToString("C2");

    [Fact]
    public void TheStoreListsTheCoinPacksByPriceAndADeclinedPurchaseAddsNoCoins()
    {
        Lobby();
        // The starting balance; every later check compares against it instead of a fixed number.
        int coins = Data.VirtualCurrency["CD"];
        var look = Run("click TopbarStore", "look");
        log.WriteLine(look);
        Assert.Contains("window StoreWindow", look);
        // Pack titles are the lines that begin with two spaces and "text Title: "; Substring(14)
        // drops exactly that 14-character prefix.
        var titles = look.Split('\n').Where(l => l.StartsWith("  text Title: ")).Select(l => l.Substring(14).Trim());
        Assert.Equal(new[] { "Free Coins", "Pile of Coins", "Tournament Tickets", "Bag of Coins", "Chest of Coins" }, titles);
        Assert.Contains("text Credits: 5,000 Coins", look);
        Assert.Contains("text Price: " + Price(0.99f), look);
        Assert.Contains("text FlagText: Best Value", look);

        // PayNextPurchases is not set in this test, so the fake store declines the purchase; both
        // balances stay put and nothing is left pending.
        Run("click Buy", "wait 1");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'coins_small', PurchaseFailureReason: PaymentDeclined", console.ToString());
        Assert.Equal(coins, Data.VirtualCurrency["CD"]);
        Assert.Equal(coins, Me.Currency["CD"]);
        Assert.Empty(FakeStore.Pending);
    }

    [Fact]
    public void APaidPurchaseIsValidatedWithTheReceiptsGooglePayloadAddsThePackAndIsConfirmed()
    {
        Lobby();
        int coins = Data.VirtualCurrency["CD"];
        Run("click TopbarStore");
        // Set before the press so the fake store pays this purchase instead of declining it.
        FakeStore.PayNextPurchases = true;
        Press("coins_medium");
        var issued = PlayFabBackEnd.IsIssuedReceipt;
        string validated = null;
        // Wraps the current receipt check so the test records the string the back end was asked to
        // validate while keeping the original verdict.
        PlayFabBackEnd.IsIssuedReceipt = r => { validated = r; return issued(r); };
        Run("wait 1");

        // The receipt's Payload is itself JSON; its "json" member is what the back end validates.
        var product = ((IStoreController)typeof(UnityIAPService).GetField("_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).products.WithID("coins_medium");
        Assert.Equal((string)JObject.Parse((string)JObject.Parse(product.receipt)["Payload"])["json"], validated);
        // coins_medium adds 30,000 coins, seen equally by the client data and the back-end
        // account.
        Assert.Equal(coins + 30000, Data.VirtualCurrency["CD"]);
        Assert.Equal(coins + 30000, Me.Currency["CD"]);
        Assert.Empty(FakeStore.Pending);
        // N0 adds group separators and no decimals, the form the lobby's balance text must show.
        Assert.Contains("text BankBalance: " + (coins + 30000).ToString("N0"), Look());
    }

    [Fact]
    public void ARefusedValidationAddsNoCoinsAndLeavesThePurchasePending()
    {
        Lobby();
        int coins = Data.VirtualCurrency["CD"];
        Run("click TopbarStore");
        FakeStore.PayNextPurchases = true;
        Press("coins_small");
        PlayFabBackEnd.IsIssuedReceipt = r => false; // a receipt the store did not issue
        Run("wait 1");
        // The refused receipt is reported on the console, leaves both balances unchanged and keeps
        // exactly one purchase pending in the fake store.
        Assert.Contains("Receipt is invalid", console.ToString());
        Assert.Equal(coins, Data.VirtualCurrency["CD"]);
        Assert.Equal(coins, Me.Currency["CD"]);
        Assert.Single(FakeStore.Pending);
    }

    [Fact]
    public void TheStoreShowsOnlyItemsTaggedStoreOrderedByTheirCatalogPrice()
    {
        Lobby();
        // The catalog is changed in place before the store window opens, so the window is built
        // from the altered entries.
        var catalog = Data.Catalog["Boosts"];
        catalog["tickets_pack"].Tags.Remove("Store");
        // Removing the Store tag hides tickets_pack, and an RM price of 50 moves coins_large up to
        // second place; the price text 0.50 is then expected in the window.
        catalog["coins_large"].VirtualCurrencyPrices["RM"] = 50;
        var look = Run("click TopbarStore", "look");
        var titles = look.Split('\n').Where(l => l.StartsWith("  text Title: ")).Select(l => l.Substring(14).Trim());
        Assert.Equal(new[] { "Free Coins", "Chest of Coins", "Pile of Coins", "Bag of Coins" }, titles);
        Assert.Contains("text Price: " + Price(0.5f), look);
    }

    [Fact]
    public void TheAdButtonPlaysTheAdGrantsTheRewardAndThenCountsDown()
    {
        Lobby();
        int coins = Data.VirtualCurrency["CD"];
        var look = Run("click TopbarStore", "look");
        Assert.Contains("text Credits: Watch an ad for 250 coins", look);
        // The bare button line, with nothing after the name, is the enabled button; Replace strips
        // carriage returns so the newline match holds on any platform.
        Assert.Contains("button WatchAd\n", look.Replace("\r", ""));
        look = Run("click WatchAd", "wait 2", "look");
        log.WriteLine(look);
        Assert.Equal(coins + 250, Data.VirtualCurrency["CD"]);
        Assert.Equal(coins + 250, Me.Currency["CD"]);
        // The account's lastRewardTime must be a millisecond Unix time within ten seconds of now.
        Assert.True(Now - long.Parse(Me.Data["lastRewardTime"].Value) < 10000);
        Assert.Contains("window PushMessage", look);
        Assert.Contains("text PushTitle: Ad Reward!", look);
        Assert.Contains("button WatchAd (disabled)", look);
        // After the two-second wait the countdown must read 04:5x, just under five minutes.
        Assert.Contains("text Price: 04:5", look);

        // A second click while the countdown runs must not pay the reward again.
        Run("click WatchAd", "wait 2");
        Assert.Equal(coins + 250, Me.Currency["CD"]);
    }

    [Fact]
    public void TheAdButtonWaitsOutTheCooldownAndTheServerRefusesAnEarlyReward()
    {
        Lobby();
        int coins = Data.VirtualCurrency["CD"];
        // A reward 100,000 ms ago leaves 200 of the 300 cooldown seconds, so the countdown shows
        // 03:20 or a little less.
        Data.UserData["lastRewardTime"] = new UserDataRecord { Value = (Now - 100000).ToString() };
        var look = Run("click TopbarStore", "look");
        Assert.Contains("button WatchAd (disabled)", look);
        Assert.Contains("text Price: 03:", look);

        // The client's record has run out, but the server's has not: the server refuses and the button recovers.
        Data.UserData["lastRewardTime"].Value = (Now - 301000).ToString();
        // The client's record is now 301 s old, just past five minutes, while the account's stays
        // 100 s old.
        Me.Data["lastRewardTime"] = new UserDataRecord { Value = (Now - 100000).ToString() };
        // Closing and reopening the store rebuilds the button from the client's record, which now
        // offers Redeem.
        look = Run("click StoreClose", "click TopbarStore", "look");
        Assert.Contains("text Price: Redeem", look);
        // The click restarts the countdown at 05:00 at once; after the server refuses, the balance
        // is unchanged and the button is back at Redeem.
        Assert.Contains("text Price: 05:00", Run("click WatchAd", "look"));
        look = Run("wait 2", "look");
        Assert.Equal(coins, Me.Currency["CD"]);
        Assert.Contains("text Price: Redeem", look);
    }

    [Fact]
    public void ThePushTokenIsStoredAtLoginAndAPushMessageIsShown()
    {
        Lobby();
        // The token stored at login is the device's unique identifier with "fcm-" in front.
        Assert.Equal("fcm-" + SystemInfo.deviceUniqueIdentifier, Me.Data["APKPushToken"].Value);
        Assert.DoesNotContain("window PushMessage", Look());
        // The host's push line splits at the space: Hello becomes the title and World the body.
        var look = Run("push Hello World", "look");
        Assert.Contains("window PushMessage", look);
        Assert.Contains("text PushTitle: Hello", look);
        Assert.Contains("text PushBody: World", look);
        Assert.DoesNotContain("window PushMessage", Run("click PushClose", "look"));
    }

    /// <summary>
    /// Reads a QR code back from a texture by copying its pixels into an RGBA buffer for ZXing's
    /// reader, returning the decoded text or null when no code is found.
    /// </summary>
    static string Decode(Texture texture)
    {
        var tex = (Texture2D)texture;
        var rgba = new byte[tex.width * tex.height * 4];
        for (int y = 0; y < tex.height; y++)
            for (int x = 0; x < tex.width; x++)
            {
                // Unity textures keep their bottom row first, so rows are read from the top down
                // to hand the reader a top-first image.
                Color32 c = tex.GetPixel(x, tex.height - 1 - y);
                // Each pixel takes four bytes starting at (y * width + x) * 4; for example x 1, y
                // 2 on a width of 10 starts at byte 84, and alpha is written as 255 for every
                // pixel.
                rgba[(y * tex.width + x) * 4] = c.r; rgba[(y * tex.width + x) * 4 + 1] = c.g; rgba[(y * tex.width + x) * 4 + 2] = c.b; rgba[(y * tex.width + x) * 4 + 3] = 255;
            }
        return new BarcodeReaderGeneric().Decode(rgba, tex.width, tex.height, RGBLuminanceSource.BitmapFormat.RGBA32)?.Text;
    }

    [Fact]
    public void TheAccountWindowShowsTheIdAsAQRCodeAndTheScannerBringsBackTheScannedText()
    {
        Lobby();
        var look = Run("click AccountButton", "look");
        Assert.Contains("window GSAccountWindow", look);
        var image = Host.Program.Find("QRImage").GetComponent<RawImage>();
        // The QR image shown in the account window must decode to the player's PlayFab id.
        Assert.Equal(Data.PlayFabId, Decode(image.texture));

        var png = Path.Combine(Path.GetTempPath(), "store-qr.png");
        using (var gen = new QRCodeGenerator())
            File.WriteAllBytes(png, new PngByteQRCode(gen.CreateQrCode("FRIEND-42", QRCodeGenerator.ECCLevel.M)).GetGraphic(6));
        look = Run("click ScanQR", "wait 0.5", "look");
        Assert.Contains("window QRScanner", look);
        Assert.DoesNotContain("window GSAccountWindow", look);
        Environment.SetEnvironmentVariable("GAME_WEBCAM_IMAGE", png); // the camera now sees the code
        // The finally clears the variable even if the wait throws, so no later test's camera sees
        // this code.
        try { look = Run("wait 0.5", "look"); }
        finally { Environment.SetEnvironmentVariable("GAME_WEBCAM_IMAGE", null); }
        Assert.DoesNotContain("window QRScanner", look);
        Assert.Contains("window GSAccountWindow", look);
        // The scanner logs its prefix line and then the scanned text, and the account window's QR
        // image is rebuilt to show that text.
        Assert.Contains("Process QR String...\nFRIEND-42", console.ToString().Replace("\r", ""));
        Assert.Equal("FRIEND-42", Decode(image.texture));
    }
}
