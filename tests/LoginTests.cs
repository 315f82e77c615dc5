/*
 * Walks the login flow from a fresh world through Host.Program: guest login on first start,
 * registration that links the guest, form checks, a duplicate email, email login on a wiped
 * device, automatic login from saved prefs, the terms and app-version gates, and the account,
 * profile, settings and help windows. Start runs the program and returns `look` after 4 s, and
 * Register fills the form with typed commands. Asserts read `look`, PlayFabDataStore, PlayerPrefs
 * and the PlayFab back end's data. PlayerPrefs.DeleteAll stands for a new device, while the back
 * end keeps registered accounts, as the duplicate-email test shows.
 */
using System;
using System.IO;
using System.Linq;
using RSG;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Logging in from the start (guest, register, email, saved login), the terms and version gates, the account windows.</summary>
public class LoginTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins from a fresh world.
    /// </summary>
    public LoginTests()
    {
        TestWorld.Fresh();
    }

    /// <summary>
    /// Looked up on each access rather than kept.
    /// </summary>
    static PlayFabDataStore Store => Object.FindObjectOfType<PlayFabDataStore>();

    /// <summary>Runs typed commands, then answers what `look` shows.</summary>
    static string Do(params string[] commands)
    {
        // Command output is thrown away; this Do answers with `look` instead, unlike
        // MiniGameRun.Do, which returns what the commands print.
        foreach (var c in commands) Host.Program.Execute(c, TextWriter.Null);
        var look = new StringWriter();
        Host.Program.Look(look);
        return look.ToString();
    }

    static string Start() { Host.Program.Start(); return Do("wait 4"); }

    static string Register(string email, string first = "Ann", string last = "Lee", string password = "pass1", bool terms = true)
    {
        Do("click CallToAction", "click GoToCreateAccount", "type RegisterEmail " + email, "type FirstName " + first,
            "type LastName " + last, "type RegisterPassword " + password);
        // With terms false, a no-op "wait 0" takes the AcceptTerms click's place, so the form is
        // sent unaccepted.
        return Do(terms ? "click AcceptTerms" : "wait 0", "click RegisterButton", "wait 2");
    }

    [Fact]
    public void FirstStartLogsInAsAGuestLoadsThePlayerAndShowsTheCoinBalance()
    {
        var look = Start();
        Assert.Contains("window MainMenu", look);
        Assert.Contains("text BankBalance: 10,000", look);
        Assert.DoesNotContain("window SplashScreen", look);
        Assert.Equal(PromiseState.Resolved, Store.OnLoggedIn.Promise.CurState);
        Assert.Equal(new[] { "Boosts", "Mini Games", "Symbols" }, Store.Catalog.Keys.OrderBy(k => k));
        Assert.Equal("1.0.0", Store.TitleData["AppVersion"]);
        Assert.NotEmpty(Store.PlayerTags);
        // A guest login stores auth method 1 in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt(AccountService.AuthMethodKey));
    }

    [Fact]
    public void RegisteringLinksTheGuestToTheNewAccountAndLogsItIn()
    {
        Start();
        var guest = Store.PlayFabId;
        var look = Register("ann@example.com");
        Assert.DoesNotContain("window LoginWindow", look);
        Assert.Contains("window MainMenu", look);
        // The id is unchanged, so registering links the guest account instead of creating a second
        // one.
        Assert.Equal(guest, Store.PlayFabId);
        Assert.Equal("Ann Lee", Store.UserName);
        Assert.Equal(Obnerex.Settings.PlayerId, PlayerPrefs.GetString(AccountService.ObnerexIDKey));
        Assert.True(Store.UserData.ContainsKey("TermsDate"));
    }

    /// <summary>
    /// Each row breaks one field (or leaves terms unaccepted) and names the message the form must
    /// show.
    /// </summary>
    [Theory]
    [InlineData("ann.example.com", "Ann", "Lee", "pass1", true, "Email Required")]
    [InlineData("ann@example.com", "", "Lee", "pass1", true, "First Name Required")]
    [InlineData("ann@example.com", "Ann", "", "pass1", true, "Last Name Required")]
    [InlineData("ann@example.com", "Ann", "Lee", "ab", true, "Password Too Short")]
    [InlineData("ann@example.com", "Ann", "Lee", "pass1", false, "Terms and Conditions")]
    public void ABadRegisterEntryShowsTheFormsMessageAndRegistersNothing(string email, string first, string last, string password, bool terms, string message)
    {
        Start();
        var look = Register(email, first, last, password, terms);
        Assert.Contains("text RegisterError: " + message, look);
        Assert.Contains("window LoginWindow", look);
        // A rejected form saves no id in PlayerPrefs and sets no user name.
        Assert.False(PlayerPrefs.HasKey(AccountService.ObnerexIDKey));
        Assert.True(string.IsNullOrEmpty(Store.UserName));
    }

    [Fact]
    public void AnEmailAlreadyRegisteredShowsTheServicesMessage()
    {
        Start();
        Register("ann@example.com");
        Host.Program.Start();
        // The prefs are cleared after Start but before the wait, so the saved login is gone when
        // login runs and the game starts as a new guest.
        PlayerPrefs.DeleteAll();
        Do("wait 4");
        var look = Register("ann@example.com", "Bea");
        Assert.Contains("text RegisterError: This email is already registered.", look);
        // A rejected registration must not show any lockout text.
        Assert.DoesNotContain("text LockOut", look);
    }

    [Fact]
    public void LoggingInWithEmailAndPasswordOnANewDeviceShowsAWrongPasswordThenLogsIn()
    {
        Start();
        Register("ann@example.com");
        var account = Store.PlayFabId;
        PlayerPrefs.DeleteAll();
        Start();
        // The wiped device first gets a new guest account with its own id.
        Assert.NotEqual(account, Store.PlayFabId);

        var look = Do("click CallToAction", "type LoginEmail ann@example.com", "type LoginPassword wrong", "click LoginButton", "wait 1");
        Assert.Contains("text LoginError: Invalid email or password.", look);
        Assert.DoesNotContain("text LockOut", look);

        // Only the password is retyped; the email typed before stays in its field.
        look = Do("type LoginPassword pass1", "click LoginButton", "wait 2");
        Assert.DoesNotContain("window LoginWindow", look);
        // Logging in switches the store to the registered account's id.
        Assert.Equal(account, Store.PlayFabId);
        Assert.Equal(PromiseState.Resolved, Store.OnLoggedIn.Promise.CurState);
    }

    [Fact]
    public void ARestartLogsInWithTheSavedLoginByItself()
    {
        Start();
        Register("ann@example.com");
        var account = Store.PlayFabId;
        var look = Start();
        Assert.Contains("window MainMenu", look);
        Assert.Equal(account, Store.PlayFabId);
        Assert.Equal("Ann Lee", Store.UserName);
    }

    [Fact]
    public void ARestartLogsInWithANamelessWalletAndTwoInstancesOfOneItem()
    {
        Start();
        Register("ann@example.com");
        var backEnd = PlayFab.PlayFabBackEnd.Instance;
        // The back end's data changes between runs: the wallet loses its name and the inventory
        // holds two instances of one item. The restart must still resolve login and list the item
        // once by its id.
        backEnd.ObnerexWallets[Obnerex.Settings.PlayerId].Name = null;
        backEnd.Me.Inventory.Add(new PlayFab.ClientModels.ItemInstance { ItemId = "WhackAttack", ItemInstanceId = "w1" });
        backEnd.Me.Inventory.Add(new PlayFab.ClientModels.ItemInstance { ItemId = "WhackAttack", ItemInstanceId = "w2" });
        var look = Start();
        Assert.Contains("window MainMenu", look);
        Assert.Equal(PromiseState.Resolved, Store.OnLoggedIn.Promise.CurState);
        Assert.True(Store.UserInventory.ContainsKey("WhackAttack"));
    }

    [Fact]
    public void NewerTermsHoldTheLoginUntilTheyAreAccepted()
    {
        Start();
        Register("ann@example.com");
        // Terms dated a day ahead of now are newer than the player's acceptance, so login waits.
        PlayFab.PlayFabBackEnd.Instance.SetTitleData("TermsDate", DateTime.Now.AddDays(1).ToString());
        var look = Start();
        Assert.Contains("window TermsUpdated", look);
        Assert.DoesNotContain("window MainMenu", look);
        // OnLoggedIn stays pending until the new terms are accepted.
        Assert.Equal(PromiseState.Pending, Store.OnLoggedIn.Promise.CurState);

        look = Do("click AcceptUpdatedTerms", "wait 1");
        Assert.DoesNotContain("window TermsUpdated", look);
        Assert.Contains("window MainMenu", look);
        Assert.Equal(PromiseState.Resolved, Store.OnLoggedIn.Promise.CurState);
    }

    [Fact]
    public void ANewerAppVersionStopsTheLoginAtTheNewBuildWindow()
    {
        Host.Program.Start();
        // Set after Start but before the wait, so the version check at login compares the build's
        // 1.0.0 with 1.0.1.
        PlayFab.PlayFabBackEnd.Instance.SetTitleData("AppVersion", "1.0.1");
        var look = Do("wait 4");
        Assert.Contains("window NewBuild", look);
        Assert.DoesNotContain("window MainMenu", look);
        Assert.Equal(PromiseState.Pending, Store.OnLoggedIn.Promise.CurState);
    }

    [Fact]
    public void TheAccountWindowShowsBothBalancesTheOwnIdAsAQRCodeAndTransfers()
    {
        Start();
        Register("ann@example.com");
        var look = Do("click AccountButton", "wait 1");
        Assert.Contains("text CoinBalance: 10,000", look);
        Assert.Contains("text ObnerexBalance: 2,500", look);
        var tex = (Texture2D)Host.Program.Find("QRImage").GetComponent<RawImage>().texture;
        // Builds an 8-bit grayscale buffer from the red channel (0..1 scaled to 0..255). GetPixel
        // counts rows from the bottom, so buffer row y reads texture row height - 1 - y and ZXing
        // gets the image top row first.
        var gray = new byte[tex.width * tex.height];
        for (int y = 0; y < tex.height; y++)
            for (int x = 0; x < tex.width; x++) gray[y * tex.width + x] = (byte)(tex.GetPixel(x, tex.height - 1 - y).r * 255);
        // The QR code must decode to the player's own PlayFab id.
        Assert.Equal(Store.PlayFabId, new ZXing.BarcodeReaderGeneric().Decode(gray, tex.width, tex.height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8).Text);

        look = Do("click TransferButton", "wait 1");
        // The transfer moves the whole 2,500: 10,000 + 2,500 = 12,500 coins, 0 left in the other
        // balance, and the bank balance updates too.
        Assert.Contains("text CoinBalance: 12,500", look);
        Assert.Contains("text ObnerexBalance: 0", look);
        Assert.Contains("text BankBalance: 12,500", look);
        // Once the balance is moved, the transfer button is gone.
        Assert.DoesNotContain("button TransferButton", look);
    }

    [Fact]
    public void ProfileSettingsAndHelpShowThePlayersDataAndOpenTheirLinks()
    {
        Start();
        Register("ann@example.com");
        var look = Do("click ProfileButton", "wait 0.1");
        Assert.Contains("text UserName: Ann Lee", look);
        Assert.Contains("text PlayerId: " + Obnerex.Settings.PlayerId, look);

        var output = new StringWriter();
        var console = Console.Out;
        // Console.Out is swapped only for these clicks so the "[OpenURL]" lines can be read, and
        // the finally restores it even if an assert inside throws.
        Console.SetOut(output);
        try
        {
            look = Do("click ProfileClose", "click TopbarSettings", "click MusicButton", "click RateButton", "wait 0.1");
            Assert.Contains("text Version: v1.0.0", look);
            // Clicking MusicButton leaves the music toggle off and shown as disabled.
            Assert.Contains("toggle MusicOn (disabled) [off]", look);
            Do("click HelpButton", "type HelpText my coins", "click SendHelp");
        }
        finally { Console.SetOut(console); }
        // Rate opens the store page for the app's bundle identifier, and Send Help opens a mail
        // link whose body is the typed text, URL-encoded ("my coins" becomes "my%20coins").
        Assert.Contains("[OpenURL] http://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, output.ToString());
        Assert.Contains("[OpenURL] mailto:support@example.com?subject=Sample%20Studio%20App%20Help&body=my%20coins", output.ToString());
    }
}
