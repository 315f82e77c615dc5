// The Lobby scene's login path: the PlayFab and sign-in settings, and the windows a player meets from the start
// (splash, login/register, main menu, top bar, terms, new build, account, profile, settings, help).
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Context;

namespace Host
{
    public static partial class Scenes
    {
        static partial void LobbyAccount(GameObject root, InspectorContextPlugin inspector)
        {
            var playFab = root.GetComponent<PlayFabContext>();
            // The title id is a fixed string written onto the data store that the PlayFab context
            // on root holds. Root must already carry a PlayFabContext: GetComponent returns null
            // otherwise, and this line would throw.
            playFab.playFabDataStore.TitleId = "53B0";

            // The splash covers the lobby until the login finishes; the first-start splash sits inside it.
            var splash = LWindow<SplashScreenView>(root, "SplashScreen", true);
            // The loading label and the first-start splash are children of InnerContent. They show
            // and hide with the splash's content, which LWindow leaves active because shown is
            // true here.
            LText(splash.InnerContent, "Loading", "Loading...");
            Child(splash.InnerContent, "InitialSplashScreen").AddComponent<WindowView>();

            // The login window starts with its content inactive. Its Dependency is a feature
            // looked up by the name "LoginWindowReady", while the main menu below depends on the
            // PlayFab context's LoginFeature object.
            var login = LWindow<LoginView>(root, "LoginWindow", false);
            login.Dependency = Feature("LoginWindowReady");
            // Each panel's root is the GameObject of its CanvasGroup. The local panel is the
            // parent for that panel's fields, so reassigning it below moves every later field
            // under the register panel.
            login.LoginCanvasGroup = Child(login.InnerContent, "LoginPanel").AddComponent<CanvasGroup>();
            var panel = login.LoginCanvasGroup.gameObject;
            LText(panel, "LoginTitle", "Log in");
            login.LoginEmailInput = LInput(panel, "LoginEmail");
            login.LoginPasswordInput = LInput(panel, "LoginPassword");
            // Both error labels start with empty text.
            login.LoginErrorText = LText(panel, "LoginError", "");
            login.LoginButton = LButton(panel, "LoginButton");
            login.GoToCreateAccountButton = LButton(panel, "GoToCreateAccount");
            login.RegisterCanvasGroup = Child(login.InnerContent, "RegisterPanel").AddComponent<CanvasGroup>();
            panel = login.RegisterCanvasGroup.gameObject;
            LText(panel, "RegisterTitle", "Create account");
            login.RegisterEmailInput = LInput(panel, "RegisterEmail");
            login.RegisterFirstName = LInput(panel, "FirstName");
            login.RegisterLastName = LInput(panel, "LastName");
            login.RegisterPasswordInput = LInput(panel, "RegisterPassword");
            // The Toggle is added to a bare child rather than through a helper, so it gets no
            // label or graphic here.
            login.TermsToggle = Child(panel, "AcceptTerms").AddComponent<Toggle>();
            login.TermsLink = LButton(panel, "TermsLink");
            login.RegisterErrorText = LText(panel, "RegisterError", "");
            login.RegisterButton = LButton(panel, "RegisterButton");
            login.RegisterGoToLoginButton = LButton(panel, "GoToLogin");
            // Close and LockOut are children of InnerContent, not of either panel. Deactivating
            // one panel's object does not hide them.
            login.Close = LButton(login.InnerContent, "LoginClose");
            // LockOut returns an inactive "Please wait..." label as a GameObject. The same call
            // gives the terms and account windows their own lock-out objects.
            login.LockOut = LockOut(login.InnerContent);

            var menu = LWindow<MainMenuView>(root, "MainMenu", false);
            // This is the same LoginFeature object that LobbyTournament adds to featuresToLoad.
            // The main menu's Dependency and the startup signal therefore hang on one feature.
            menu.Dependency = playFab.LoginFeature;
            menu.ProfileButton = LButton(menu.InnerContent, "ProfileButton");
            // The object names differ from the field names (AccountButton, CallToAction). Only
            // these assignments link each button to the view.
            menu.GCNAccountButton = LButton(menu.InnerContent, "AccountButton");
            menu.LargeCallToButton = LButton(menu.InnerContent, "CallToAction");

            var top = LWindow<TopbarView>(root, "Topbar", false);
            // The top bar gets no Dependency, unlike the login window and the main menu.
            top.BankBalance = LText(top.InnerContent, "BankBalance", "");
            top.StoreButton = LButton(top.InnerContent, "TopbarStore");
            top.SettingsButton = LButton(top.InnerContent, "TopbarSettings");
            top.ExitButton = LButton(top.InnerContent, "TopbarExit");

            var terms = LWindow<TermsUpdatedView>(root, "TermsUpdated", false);
            LText(terms.InnerContent, "TermsMessage", "Our terms and conditions have been updated. Please accept them to continue.");
            // The updated-terms window repeats the register panel's toggle-plus-link pair, with
            // its own modal and close buttons.
            terms.TermsToggle = Child(terms.InnerContent, "AcceptUpdatedTerms").AddComponent<Toggle>();
            terms.TermsLink = LButton(terms.InnerContent, "UpdatedTermsLink");
            terms.CloseButton = LButton(terms.InnerContent, "TermsClose");
            terms.ModalButton = LButton(terms.InnerContent, "TermsModal");
            terms.LockOut = LockOut(terms.InnerContent);

            // NewBuild is a plain WindowView holding only its message, with no buttons of its own.
            var build = LWindow<WindowView>(root, "NewBuild", false);
            LText(build.InnerContent, "NewBuildMessage", "A new version of the game is available. Please update to continue.");

            var account = LWindow<GSAccountWindowView>(root, "GSAccountWindow", false);
            var content = account.InnerContent;
            account.ModalButton = LButton(content, "AccountModal");
            account.CloseButton = LButton(content, "AccountClose");
            LText(content, "CoinsLabel", "Coins");
            account.PFBalance = LText(content, "CoinBalance", "");
            LText(content, "ObnerexLabel", "Obnerex balance");
            account.GSBalance = LText(content, "ObnerexBalance", "");
            // The view keeps these three info labels as GameObjects, so they can be switched on
            // and off whole. Their starting text is fixed here.
            account.GSInfo = LText(content, "TransferInfo", "Move your Obnerex balance into coins.").gameObject;
            account.EmptyInfo = LText(content, "EmptyInfo", "Your Obnerex balance is empty. Visit the store for more coins.").gameObject;
            account.CreateAccountInfo = LText(content, "CreateAccountInfo", "Create an account to keep your coins on every device.").gameObject;
            // Each action button sits one level down inside its own group object, while ScanQR
            // hangs directly off the content.
            account.TransferButton = LButton(Child(content, "TransferGroup"), "TransferButton");
            account.GoToStore = LButton(Child(content, "StoreGroup"), "GoToStore");
            account.CreateAccountButton = LButton(Child(content, "CreateAccountGroup"), "CreateAccountButton");
            account.QRScanner = LButton(content, "ScanQR");
            // A RawImage shows a Texture rather than a Sprite, unlike the Image used for
            // FavoriteGameImage.
            account.QRImage = Child(content, "QRImage").AddComponent<RawImage>();
            // The encoder is placed on the window's own GameObject, not on InnerContent. It stays
            // active while the content is hidden, because LWindow deactivates only the child.
            account.QRCodeEncodeController = account.gameObject.AddComponent<QRCodeEncodeController>();
            account.LockOut = LockOut(content);

            var profile = LWindow<ProfileWindowView>(root, "ProfileWindow", false);
            content = profile.InnerContent;
            profile.ModalButton = LButton(content, "ProfileModal");
            profile.CloseButton = LButton(content, "ProfileClose");
            profile.UserName = LText(content, "UserName", "");
            profile.PlayerIdText = LText(content, "PlayerId", "");
            profile.Level = LText(content, "Level", "");
            profile.BiggestWin = LText(content, "BiggestWin", "");
            profile.FavoriteGameImage = Child(content, "FavoriteGameImage").AddComponent<Image>();

            var settings = LWindow<SettingsWindowView>(root, "SettingsWindow", false);
            content = settings.InnerContent;
            settings.ModalButton = LButton(content, "SettingsModal");
            settings.CloseButton = LButton(content, "SettingsClose");
            settings.AudioButton = LButton(content, "SoundButton");
            // Each Toggle is a child of its button's GameObject, so it sits inside the button's
            // hierarchy. The same pattern repeats for music and crowd.
            settings.AudioToggle = Child(settings.AudioButton.gameObject, "SoundOn").AddComponent<Toggle>();
            settings.MusicButton = LButton(content, "MusicButton");
            settings.MusicToggle = Child(settings.MusicButton.gameObject, "MusicOn").AddComponent<Toggle>();
            settings.CrowdButton = LButton(content, "CrowdButton");
            settings.CrowdToggle = Child(settings.CrowdButton.gameObject, "CrowdOn").AddComponent<Toggle>();
            // The toggles only show the channel's state; the buttons over them mute and unmute.
            settings.AudioToggle.interactable = settings.MusicToggle.interactable = settings.CrowdToggle.interactable = false;
            settings.HelpButton = LButton(content, "HelpButton");
            settings.RatingButton = LButton(content, "RateButton");
            settings.QuitButton = LButton(content, "QuitButton");
            // The version label starts empty.
            settings.VersionText = LText(content, "Version", "");

            var help = LWindow<HelpWindowView>(root, "HelpWindow", false);
            content = help.InnerContent;
            // The help address is a plain string field on the view, set here rather than through
            // any UI element.
            help.HelpEmail = "support@example.com";
            help.ModalButton = LButton(content, "HelpModal");
            help.CloseButton = LButton(content, "HelpClose");
            LText(content, "HelpMessage", "Tell us what went wrong and we will write back.");
            // The help window's only input is this field.
            help.HelpInputField = LInput(content, "HelpText");
            help.SendHelp = LButton(content, "SendHelp");
        }

        /// <summary>A window: the view on an active root named as the code shows it, its content shown or hidden at start.</summary>
        static T LWindow<T>(GameObject parent, string name, bool shown) where T : WindowView
        {
            // The view component goes on the named child, and its content is a further child named
            // "Content". Every builder in this document hangs its elements off that InnerContent.
            var view = Child(parent, name).AddComponent<T>();
            view.InnerContent = Child(view.gameObject, "Content");
            // Only InnerContent is deactivated. For example, LWindow(root, "MainMenu", false)
            // leaves the MainMenu object and its view active, with only its Content inactive.
            view.InnerContent.SetActive(shown);
            return view;
        }

        static Text LText(GameObject parent, string name, string text)
        {
            // The label gets the given text as is. An empty string leaves it blank.
            var label = Child(parent, name).AddComponent<Text>();
            label.text = text;
            return label;
        }

        // Covers a window while its request is out.
        static GameObject LockOut(GameObject parent)
        {
            // The lock-out is an ordinary LText label named "LockOut", made inactive at once. Only
            // its GameObject is returned, so callers can only toggle it.
            var lockOut = LText(parent, "LockOut", "Please wait...").gameObject;
            lockOut.SetActive(false);
            return lockOut;
        }

        /// <summary>
        /// The button is added with no label child. TButton in LobbyTournament is the variant that
        /// adds one.
        /// </summary>
        static Button LButton(GameObject parent, string name) => Child(parent, name).AddComponent<Button>();

        static InputField LInput(GameObject parent, string name) => Child(parent, name).AddComponent<InputField>();
    }
}
