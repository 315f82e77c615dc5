// The slot scenes ("Classic", "Tournament") and the lobby's slot loader: the objects, references and inspector data the scenes held.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Context;
using Zalvelix.Extensions.Services.Unity;
using Zalvelix.Seed.Context;
using Zalvelix.ZalneZo.Behaviours;
using Zalvelix.ZalneZo.Context;
using Zalvelix.ZalneZo.Models;
using Zalvelix.ZalneZo.Views;
using static Zalvelix.Extensions.Context.InspectorContextPlugin;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The slot scene's ready feature: title and user data set; the lobby's loader waits on it too.</summary>
        static DependencyFeatureData s_slotReady;
        /// <summary>
        /// Created on first read and cached, so the slot plugins, the mini-games plugin and the
        /// lobby's loader buttons all share one instance. The test uses the object's implicit bool
        /// conversion.
        /// </summary>
        static DependencyFeatureData SlotReady => s_slotReady ? s_slotReady : (s_slotReady = Feature("SlotReady"));

        /// <summary>
        /// Registers builders for the scenes "Classic", "Tournament" and "Loading".
        /// </summary>
        static partial void RegisterMore()
        {
            // The foreach variable is fresh on each iteration, so each lambda keeps its own title:
            // "Classic" builds with "Classic", and "Tournament" with "Tournament".
            foreach (var title in new[] { "Classic", "Tournament" }) PlayerLoop.RegisterScene(title, () => SlotGame(title));
            // The loading scene is only a "Loading..." Text under a new root. Its name is the
            // loadingSceneName the lobby's buttons are given.
            PlayerLoop.RegisterScene("Loading", () => Child(new GameObject("Loading"), "LoadingText").AddComponent<Text>().text = "Loading...");
        }

        /// <summary>
        /// Builds in the lobby a "SlotLoader" object with one button per slot scene. Each button's
        /// ButtonView names its scene and the "Loading" scene.
        /// </summary>
        static partial void LobbySlotLoader(GameObject root, InspectorContextPlugin inspector)
        {
            // Signals the slot scene hears from the lobby's services: one instance for every context.
            Inject(inspector, "VirtualCurrencyChangedSignal", singleton: true);
            Inject(inspector, "UserVirtualGoodGrantedSignal", singleton: true);
            // Two zeros, one per boost type. The slot screen's boost buttons pass the indices 0
            // and 1.
            root.GetComponentInChildren<CoreSlotsSettings>(true).NumOfBoosts = new int[2]; // boost counts by ENUM_BoostTypes
            // The loader has a RectTransform from the start, like the slot context root.
            var loader = new GameObject("SlotLoader", typeof(RectTransform));
            var gate = loader.AddComponent<LevelGateView>();
            // A new button map; both scene buttons are stored in it under their scene names.
            gate.SceneLoaders = new LevelGateView.SlotLoaderButtons();
            foreach (var scene in new[] { "Classic", "Tournament" })
            {
                var button = Btn(loader, scene + "Slot");
                // Each button carries a lock notice whose CanvasGroup hides the notice and its
                // text together.
                var notice = Child(button.gameObject, "LockNotice");
                notice.AddComponent<CanvasGroup>();
                Child(notice, "LockText").AddComponent<TMPro.TextMeshProUGUI>(); // inside the notice: hidden with it
                var view = button.gameObject.AddComponent<ButtonView>();
                view.button = button;
                view.targetScene = scene;
                view.loadingSceneName = "Loading";
                // The loading screen waits on the same cached SlotReady feature that the slot
                // scene's plugins stall on.
                view.HideLoadingScreenWhen = SlotReady;
                gate.SceneLoaders[scene] = button;
            }
        }

        static Button Btn(GameObject parent, string name, string label = null)
        {
            var button = Child(parent, name).AddComponent<Button>();
            // The label child is made only when a label is passed.
            if (label != null) Child(button.gameObject, "Label").AddComponent<TMPro.TextMeshProUGUI>().text = label;
            return button;
        }

        /// <summary>
        /// A new named child holding one new component of type T.
        /// </summary>
        static T Comp<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

        static ValraRia.UI.InterpelatedTextCounter Counter(GameObject parent, string name)
        {
            var counter = Comp<ValraRia.UI.InterpelatedTextCounter>(parent, name);
            // The counter writes to a Text on its own object.
            counter.text = counter.gameObject.AddComponent<Text>();
            return counter;
        }

        static ValraRia.MonoBehaviours.SwitchBehaviour Switch(GameObject parent, string name, int elements)
        {
            var sw = Comp<ValraRia.MonoBehaviours.SwitchBehaviour>(parent, name);
            // Fills the switch's group with the given number of new elements, for example three
            // for the paylines switch.
            sw.Group.SetList(Enumerable.Range(0, elements).Select(_ => new ValraRia.MonoBehaviours.SwitchBehaviour.SwitchElement()).ToList());
            return sw;
        }

        /// <summary>
        /// A SplashScreenData asset named as given, with title and info set through Set. The info
        /// may hold format placeholders such as "{0}". Every splash gets an autoCloseDelay of 3,
        /// whether or not it closes itself.
        /// </summary>
        static SplashScreenData Splash(string name, string title, string info, bool autoClose = false)
        {
            var splash = ScriptableObject.CreateInstance<SplashScreenData>();
            splash.name = name;
            Set(splash, "title", title);
            Set(splash, "info", info);
            splash.autoClose = autoClose;
            splash.autoCloseDelay = 3;
            return splash;
        }

        /// <summary>The slot game (one builder for each slot scene, by its title): a child context with the slot plugins and the machine.</summary>
        static void SlotGame(string title)
        {
            // Every call builds a new root with its own plugins, so each slot scene gets a
            // separate context. The title is the only input, and it reaches the screen only
            // through GameTitle.
            var root = new GameObject("SlotContext", typeof(RectTransform));
            root.AddComponent<SeedContextView>();
            root.AddComponent<ContextReadyDependencyContextPlugin>();
            var inspector = root.AddComponent<InspectorContextPlugin>();
            var slots = root.AddComponent<PlayfabSlotsContextPlugin>();
            slots.AutoAuthenticate = false; // the player signed in in the lobby
            // The title and user-data plugins both stall SlotReady, the feature whose provider
            // below sends StartupFinishedSignal.
            root.AddComponent<TitleContextPlugin>().stallFeaturesTillReady = new[] { SlotReady };
            root.AddComponent<UserDataContextPlugin>().stallFeaturesTillReady = new[] { SlotReady };
            root.AddComponent<SymbolsDataContextPlugin>();
            // Kept so the plugin can receive the servicer and the eleven splash assets below.
            var splashes = root.AddComponent<SplashScreenServiceContextPlugin>();
            root.AddComponent<Obnerex.ZalneZo.Context.HelpMenuContextPlugin>();
            root.AddComponent<Obnerex.ZalneZo.Context.NudgeContextPlugin>();
            root.AddComponent<MiniGamesContextPlugin>();
            root.AddComponent<SYRINIACoreContextPlugin>();
            // The chained assignment gives the plugin its AudioService and keeps the same service
            // in audio for the clip list.
            var audio = root.AddComponent<Zalvelix.AudioServices.AudioServiceContextPlugin>().audioService = Comp<Zalvelix.AudioServices.AudioService>(root, "AudioService");
            // The clips the slot machine plays, on the lobby's channels.
            Audio(audio, ("BG_MUSIC", 60, true), ("REELS_MUSIC", 3, false), ("ALARM", 2, false), ("BUTTON_PRESS", 1, false), ("SPIN_PRESS", 1, false),
                ("STOP_PRESS", 1, false), ("REEL_STOP_MOVING", 1, false), ("REEL_FORCE_STOP", 1, false), ("REELS_NUDGE", 1, false), ("WIN_NOISE", 2, false), ("NO_WIN_NOISE", 1, false));

            // The machine's behaviours, bound by value.
            var machine = Child(root, "Machine");
            // The four machine behaviours sit on one "Machine" child and are injected under full
            // type names. The dealer is injected as ReelDealer, though its instance is a
            // FixedReelDealer.
            var house = machine.AddComponent<CasinoHouse>();
            var judge = machine.AddComponent<ReelJudge>();
            var dealer = machine.AddComponent<FixedReelDealer>();
            var reels = machine.AddComponent<ReelManager>();
            reels.secondsStopSpread = 0.2f;
            Inject(inspector, "Zalvelix.ZalneZo.Behaviours.CasinoHouse", house);
            Inject(inspector, "Zalvelix.ZalneZo.Behaviours.ReelJudge", judge);
            Inject(inspector, "Zalvelix.ZalneZo.Behaviours.ReelDealer", dealer);
            Inject(inspector, "Zalvelix.ZalneZo.Behaviours.ReelManager", reels);
            // A new theme asset on every build, whose spriteMap is keyed by sprite name.
            var theme = ScriptableObject.CreateInstance<SlotGameTheme>();
            // The theme's art: a blank sprite per symbol, named as the catalog's sprite paths.
            foreach (var name in new[] { "Sym_Cherry", "Sym_Lemon", "Sym_Orange", "Sym_Plum", "Sym_Bell", "Sym_Bar", "Sym_Seven", "Sym_Star", "Sym_Any" })
                theme.spriteMap[name] = new Sprite { name = name };
            // Its text colours (classic gold and blue, tournament orange) and the art its swap checkers re-sprite.
            (theme.ThemeName, theme.PrimaryTextColor, theme.SecondaryTextColor, theme.TournamentPrimaryTextColor, theme.TournamentSecondaryTextColor, theme.ActiveButtonTextColor, theme.DeactivatedButtonTextColor)
                = ("Classic", new Color(1, 0.84f, 0), new Color(0.6f, 0.8f, 1), new Color(1, 0.5f, 0.1f), new Color(1, 0.8f, 0.6f), new Color(1, 1, 0.8f), new Color(0.5f, 0.5f, 0.5f));
            // These keys match the placeholder sprite names given to the reel backgrounds and the
            // spin button's states below.
            foreach (var name in new[] { "ReelBackground", "SpinHighlighted", "SpinPressed", "SpinDisabled" })
                theme.spriteMap[name] = new Sprite { name = name };
            Inject(inspector, "SlotGameTheme", theme);
            // Every signal name in the list goes through Command on the inspector.
            foreach (var signal in new[] { "MainButtonPressSignal", "PayoutGroupPressSignal", "OnLevelChangeSignal",
                "ToggleLineSlideMenuSignal", "ToggleBetSlideMenuSignal", "SelectPaylineSignal", "SelectBetSignal", "UpdatePaylineSignal",
                "UpdateBetSignal", "ForceSpinDeactiveSignal",
                "ForceReenableSpinSignal", "UseBoostSignal", "RaiseReelPressSignal", "LowerReelPressSignal", "SymbolClickedSignal",
                "OpenHelpMenuSignal", "EndSplashScreenSignal", "StartupFinishedSignal" })
                Command(inspector, signal);
            // Each call pairs a view name with a mediator name, some short and some
            // namespace-qualified.
            Mediate(inspector, "CoreSlotsView", "Zalvelix.ZalneZo.Mediators.CoreSlotsMediator");
            Mediate(inspector, "PaylinesSlideMenuView", "PaylinesSlideMenuMediator");
            Mediate(inspector, "LevelXPView", "LevelXPMediator");
            Mediate(inspector, "WinTextView", "WinTextMediator");
            Mediate(inspector, "Zalvelix.ZalneZo.Views.SlotGameTextMeshView", "Zalvelix.ZalneZo.Mediators.SlotGameTextMeshMediator");
            // StartupFinishedSignal goes out when the title and user data are set.
            Append(Get<FeatureProviderList>(inspector, "featuresToLoad"), new FeatureProvider { feature = SlotReady, signalsToDispatchWhenReady = new[] { "StartupFinishedSignal" } });

            // The reels: three ReelSlots of five SymbolViews each.
            var reelsRoot = Child(root, "Reels");
            // A new list replaces any existing one, and the reels are added in order 1 to 3.
            reels.Slots = new List<ReelSlot>();
            for (int r = 1; r <= 3; r++)
            {
                // Names run from "Reel1Symbol1" to "Reel3Symbol5". Each symbol's GameObject,
                // transform, Image and Button are its own.
                var slot = Comp<ReelSlot>(reelsRoot, "Reel" + r);
                for (int s = 1; s <= 5; s++)
                {
                    var symbol = Comp<SymbolView>(slot.gameObject, "Reel" + r + "Symbol" + s);
                    symbol.symbolGO = symbol.gameObject;
                    symbol.symbolTransform = (RectTransform)symbol.transform;
                    symbol.symbolImage = symbol.gameObject.AddComponent<Image>();
                    symbol.symbolButton = symbol.gameObject.AddComponent<Button>();
                }
                reels.Slots.Add(slot);
                // The rows text sits under the "Reels" root beside the slots, not inside a slot,
                // so it is never one of the slot's SymbolViews.
                slot.gameObject.AddComponent<ReelLabel>().text = Comp<Text>(reelsRoot, "Reel" + r + "Rows");
            }

            // The slot screen.
            var viewGo = Child(root, "SlotMachine");
            // The slot screen's object holds CoreSlotsView, and every button below calls a method
            // of that view by name.
            var view = viewGo.AddComponent<CoreSlotsView>();
            // The title is the only value that differs between the Classic and Tournament builds.
            view.GameTitle = title;
            view.btnSpin = Btn(viewGo, "Spin");
            view.btnSpin.onClick.AddPersistentListener(view, "OnMainButtonPress");
            view.SpinButtonText = Child(view.btnSpin.gameObject, "SpinText").AddComponent<TMPro.TextMeshProUGUI>();
            view.SpinButtonText.text = "SPIN";
            view.btnLines = Btn(viewGo, "Lines");
            view.PaylinesButtonText = Child(view.btnLines.gameObject, "LinesText").AddComponent<TMPro.TextMeshProUGUI>();
            view.btnBet = Btn(viewGo, "Bet");
            view.btnBet.onClick.AddPersistentListener(view, "OnButtonBet"); // one bet step up, to the level's limit
            view.BetButtonText = Child(view.btnBet.gameObject, "BetText").AddComponent<TMPro.TextMeshProUGUI>();
            view.LineUI = Counter(viewGo, "LineCount");
            view.BetUI = Counter(viewGo, "BetAmount");
            view.TotalBetUI = Counter(viewGo, "TotalBet");
            view.LastWinUI = Counter(viewGo, "LastWin");
            view.GoldUI = Counter(viewGo, "Credits");
            view.TimerUI = Counter(viewGo, "Timer");
            Btn(viewGo, "Help").onClick.AddPersistentListener(view, "OnHelpMenu");
            // The switches hold 3, 4 and 2 elements.
            view.PaylinesSwitch = Switch(viewGo, "PaylinesSwitch", 3);
            view.SpinButtonSwitch = Switch(viewGo, "SpinButtonSwitch", 4);
            view.PayoutGroupSwitch = Switch(viewGo, "PayoutGroupSwitch", 2); // one element per payout group
            // The bet menu (one entry per bet of the table's row) and the bet and line steppers.
            var betMenu = Child(viewGo, "BetMenu");
            // Each bet button passes its index, not the bet: "BetX5" sends 2, and "BetX20" sends
            // 4.
            foreach (var (bet, i) in new[] { 1, 2, 5, 10, 20 }.Select((b, i) => (b, i)))
                Btn(betMenu, "BetX" + bet).onClick.AddPersistentListener(view, "OnSelectBet", i);
            // Each pair of steppers shares one method and passes true for up, false for down.
            foreach (var (name, method, up) in new[] { ("BetDown", "OnUpdateBet", false), ("BetUp", "OnUpdateBet", true), ("LinesDown", "OnUpdatePayline", false), ("LinesUp", "OnUpdatePayline", true) })
                Btn(viewGo, name).onClick.AddPersistentListener(view, method, up);
            view.PayoutGroupViews = new PayoutGroupView[2];
            for (int g = 0; g < 2; g++)
            {
                // Names are 1-based ("PayoutGroup1", "PayoutGroup2"), while the index sent on
                // press is 0-based. Their row template is set only after the mini-games are built.
                var group = Comp<PayoutGroupView>(viewGo, "PayoutGroup" + (g + 1));
                group.SymbolsRoot = Child(group.gameObject, "Symbols");
                group.AmountsRoot = Child(group.gameObject, "Amounts");
                group.CoverButton = Btn(group.gameObject, "PayoutGroup" + (g + 1) + "Toggle");
                group.CoverButton.onClick.AddPersistentListener(view, "OnPayoutGroupPress", g);
                view.PayoutGroupViews[g] = group;
            }

            // The nudge view's buttons and meters are its own children, and the view is also
            // handed to CoreSlotsView.
            var nudge = Comp<NudgeView>(viewGo, "Nudges");
            nudge.HintBestNudgeButton = Btn(nudge.gameObject, "BestNudge");
            // One background image per reel, "ReelBackground1" to "ReelBackground3".
            nudge.BackgroundForReels = Enumerable.Range(1, 3).Select(r => Comp<Image>(nudge.gameObject, "ReelBackground" + r)).ToArray();
            nudge.TopReviewArrows = Arrows(nudge.gameObject, "Up", "NudgeUp");
            nudge.BottomReviewArrows = Arrows(nudge.gameObject, "Down", "NudgeDown");
            nudge.NudgeCounterUI = Counter(nudge.gameObject, "NudgesLeft");
            view.NudgeView = nudge;

            // The theme swap: the screen's texts, the reel backgrounds and the spin button carry their checkers.
            foreach (var (text, type) in new (Component, TextReference.TextType)[] { (view.GoldUI, TextReference.TextType.Primary),
                (view.LastWinUI, TextReference.TextType.Primary), (view.TotalBetUI, TextReference.TextType.Primary), (view.LineUI, TextReference.TextType.Secondary),
                (view.BetUI, TextReference.TextType.Secondary), (view.TimerUI, TextReference.TextType.TournamentPrimary), (view.SpinButtonText, TextReference.TextType.Button) })
                text.gameObject.AddComponent<TextSwapChecker>().Type = type;
            (view.ButtonInteractableTextColor, view.ButtonNONInteractableTextColor) = (theme.ActiveButtonTextColor, theme.DeactivatedButtonTextColor);
            const string themeArt = "Assets/#!/Packages/_Themes/Classic/{";
            // Each background's path is the themeArt prefix followed by "Slot/ReelBackground.png".
            foreach (var image in nudge.BackgroundForReels)
            {
                // Starts with a placeholder sprite named like the theme's "ReelBackground" entry.
                image.sprite = new Sprite { name = "ReelBackground" };
                image.gameObject.AddComponent<SpriteSwapCheck>().reference.Path = themeArt + "Slot/ReelBackground.png";
            }
            // The Image becomes the button's target graphic, the one its transitions act on.
            view.btnSpin.targetGraphic = view.btnSpin.gameObject.AddComponent<Image>();
            view.btnSpin.spriteState = new SpriteState { highlightedSprite = new Sprite { name = "SpinHighlighted" }, pressedSprite = new Sprite { name = "SpinPressed" }, disabledSprite = new Sprite { name = "SpinDisabled" } };
            // Three paths in the order highlighted, pressed, disabled, the same order as the
            // sprite state above.
            view.btnSpin.gameObject.AddComponent<ButtonSwapCheck>().reference.Path = new[] { "SpinHighlighted", "SpinPressed", "SpinDisabled" }.Select(n => themeArt + "Slot/" + n + ".png").ToArray();

            // The boost view's buttons call CoreSlotsView, not the boost view.
            var boost = Comp<BoostView>(viewGo, "Boosts");
            boost.SingleMultiButton = Btn(boost.gameObject, "MultiBoost");
            // The two boost buttons pass 0 and 1, the same indices as the lobby's two boost
            // counts.
            boost.SingleMultiButton.onClick.AddPersistentListener(view, "OnBoostPress", 0);
            boost.BombBoostButton = Btn(boost.gameObject, "BombBoost");
            boost.BombBoostButton.onClick.AddPersistentListener(view, "OnBoostPress", 1);
            boost.MultiBoostUI = Counter(boost.gameObject, "MultiBoostCount");
            boost.BombBoostUI = Counter(boost.gameObject, "BombBoostCount");
            view.BoostView = boost;

            var skill = Comp<SkillBasedInfoView>(viewGo, "Skill");
            // Five score texts and five score images, from "Score1" to "Score5".
            skill.LastScores = Enumerable.Range(1, 5).Select(i => Comp<Text>(skill.gameObject, "Score" + i)).ToArray();
            skill.LastImages = Enumerable.Range(1, 5).Select(i => Comp<Image>(skill.gameObject, "ScoreImage" + i)).ToArray();
            // The skill, time and average meters: fractions shown as percentages (0.5 is "50 %").
            skill.SkillUI = Counter(skill.gameObject, "SkillMeter");
            skill.TimeUI = Counter(skill.gameObject, "TimeMeter");
            skill.AverageUI = Counter(skill.gameObject, "AverageMeter");
            // "P0" is the percent format with no decimals, so 0.456 shows as 46 percent.
            foreach (var meter in new[] { skill.SkillUI, skill.TimeUI, skill.AverageUI }) meter.textFormat = "P0";
            view.SkillBasedInfoView = skill;

            var win = Comp<WinTextView>(viewGo, "WinText");
            win.WinText = win.gameObject.AddComponent<Text>();
            win.WinTextTMP = Comp<TMPro.TextMeshProUGUI>(win.gameObject, "WinTextTMP");
            // The counter is on the TMP object, separate from the plain Text on the view's own
            // object.
            win.WinTextUI = win.WinTextTMP.gameObject.AddComponent<ValraRia.UI.InterpelatedTextCounter>();
            win.WinTextUI.textMesh = win.WinTextTMP; // the win text itself counts up to the win
            win.PulseTransformsAnimation = win.WinTextTMP.gameObject.AddComponent<PulseTransformsAnimation>(); // the win text pulses as it counts up
            view.ScreenShakeAnimation = viewGo.AddComponent<ScreenShakeAnimation>(); // the slot screen shakes as the reels stop
            // Three format strings. The middle one takes two values, {0} and {1}.
            win.BestWinStrings = new[] { "WIN {0}", "WIN {0} + SKILL BONUS {1}", "WIN {0}" };
            var level = Comp<LevelXPView>(viewGo, "Level");
            level.LevelUI = Counter(level.gameObject, "PlayerLevel");
            level.XPSlider = Comp<Slider>(level.gameObject, "XPSlider");

            // The help menu window: four pages whose texts come from title data, and the paytable.
            var helpGo = Child(root, "HelpMenuWindow");
            var helpWindow = helpGo.AddComponent<WindowView>();
            var help = helpGo.AddComponent<HelpMenuView>();
            // The chained assignment makes HelpContent the window's inner content and the parent
            // of all four panels and the page buttons.
            var page = helpWindow.InnerContent = Child(helpGo, "HelpContent");
            help.HelpPanel = Child(page, "HelpPanel");
            help.PaytablePanel = Child(page, "PaytablePanel");
            help.BoostPanel = Child(page, "BoostPanel");
            help.LevelingPanel = Child(page, "LevelingPanel");
            help.HowToPlay = Comp<Text>(help.HelpPanel, "HowToPlay");
            help.WatchYourSkill = Comp<Text>(help.HelpPanel, "WatchYourSkill");
            help.HotStreak = Comp<Text>(help.HelpPanel, "HotStreak");
            help.PaylinesText = Comp<Text>(help.HelpPanel, "Paylines");
            help.BombBoostText = Comp<Text>(help.BoostPanel, "BombBoost");
            help.MultiBoostText = Comp<Text>(help.BoostPanel, "MultiBoost");
            help.LevelAndXPText = Comp<Text>(help.LevelingPanel, "LevelAndXP");
            foreach (var column in new[] { "PayoutSymbols", "MatchColumn", "PlusSigns", "TopSkill", "MaxAwards" })
                typeof(HelpMenuView).GetField(column).SetValue(help, Child(help.PaytablePanel, column));
            // LeftArrow and RightArrow are the HowToPlay and Paytable page buttons.
            help.LeftArrow = Btn(page, "HowToPlayButton");
            help.RightArrow = Btn(page, "PaytableButton");
            help.LeveleingButton = Btn(page, "LevelingButton");
            help.BoostsButton = Btn(page, "BoostsButton");
            help.BackButton = Btn(page, "HelpBackButton");
            help.BackButtonText = Comp<Text>(help.BackButton.gameObject, "HelpBackText");
            // The content starts hidden, while the help window's own object stays active.
            page.SetActive(false);

            var lines = Comp<PaylinesSlideMenuView>(viewGo, "LinesMenu");
            // Three payline choices, 1, 3 and 5, each with a locked cover button of the same
            // count. The images are added on the choice buttons.
            lines.PaylineButtons = new[] { 1, 3, 5 }.Select(n => Btn(lines.gameObject, n + "Lines")).ToArray();
            lines.CoverButtons = new[] { 1, 3, 5 }.Select(n => Btn(lines.gameObject, n + "LinesLocked")).ToArray();
            lines.PaylineImages = lines.PaylineButtons.Select(b => b.gameObject.AddComponent<Image>()).ToArray();

            // The splash dialog and its eleven screens.
            var servicer = Comp<SplashScreenServicer>(root, "Splash");
            servicer.gameObject.AddComponent<Canvas>().enabled = false; // the servicer shows the dialog by enabling it
            // The dialog's texts, image, button container and dismiss button all sit under
            // "SplashDialog", a child of the servicer.
            var dialog = Child(servicer.gameObject, "SplashDialog");
            servicer.title = Comp<TMPro.TextMeshProUGUI>(dialog, "SplashTitle");
            servicer.info = Comp<TMPro.TextMeshProUGUI>(dialog, "SplashInfo");
            servicer.info2 = Comp<TMPro.TextMeshProUGUI>(dialog, "SplashInfo2");
            servicer.dialog = Comp<Image>(dialog, "Dialog");
            servicer.buttonsContainer = Child(dialog, "SplashButtons").transform;
            servicer.DismissButon = Btn(dialog, "SplashDismiss");
            var prefabs = Child(root, "Prefabs"); // assets, out of sight
            prefabs.SetActive(false);
            servicer.buttonPrefab = Btn(prefabs, "SplashButton", "").gameObject; // cloned per splash button
            splashes.splashScreenServicer = servicer;
            // Eleven splash assets, seven of them closing by themselves: free spin, big win, free
            // spin end, missed payouts, both boosts and the XP test.
            splashes.m_freeSpinSplash = Splash("FreeSpinSplash", "FREE SPIN!", "Five perfect scores earn you a free spin", true);
            splashes.m_bigWinSplash = Splash("BigWinSplash", "BIG WIN!", "Congratulations!", true);
            splashes.m_freeSpinEndSplash = Splash("FreeSpinEndSplash", "FREE SPIN OVER", "{0}", true);
            splashes.m_missedPayoutsMessage = Splash("MissedPayoutsMessage", "MISSED PAYOUT", "Activate more payout groups to win more", true);
            // The new-level info takes three values, {0}, {1} and {2}.
            splashes.m_newLevelMessage = Splash("NewLevelMessage", "NEW LEVEL!", "{0}, {1}. {2}");
            splashes.m_outOfCreditsStandardMessage = Splash("OutOfCreditsStandardMessage", "OUT OF CREDITS", "Get more coins in the store");
            splashes.m_outOfCreditsTournamentMessage = Splash("OutOfCreditsTournamentMessage", "OUT OF TOKENS", "The tournament is over for you");
            splashes.m_spinErrorMessage = Splash("SpinErrorMessage", "SPIN FAILED", "Your bet was refunded");
            splashes.m_bombBoostActivatedMessage = Splash("BombBoostActivatedMessage", "BOMB BOOST", "Click a symbol to blow it up", true);
            splashes.m_multiBoostActivatedMessage = Splash("MultiBoostActivatedMessage", "MULTI BOOST", "Your next win is multiplied", true);
            splashes.m_miniGameXPTestMessage = Splash("MiniGameXPTestMessage", "MINI GAME", "Test XP granted", true);
            servicer.splashScreens = new SplashScreenServicer.SplashList();
            // Only the first three go into the servicer's list; the rest stay only in the plugin's
            // fields.
            servicer.splashScreens.SetList(new List<SplashScreenData> { splashes.m_freeSpinSplash, splashes.m_bigWinSplash, splashes.m_freeSpinEndSplash });

            // The mini-games are built, and filled, before Placeholders runs on the whole root.
            SlotMiniGames(root, inspector);
            Placeholders(root);
            // The payout row prefab (an asset in Unity): kept inactive, cloned by each PayoutGroupView.
            var rowPF = Child(root, "PayoutRowPF");
            rowPF.AddComponent<PayoutRowView>();
            rowPF.SetActive(false);
            // One template is shared by both payout groups.
            foreach (var group in view.PayoutGroupViews) group.PayoutRowPF = rowPF;
            // The paytable row and text templates are children of the root, made inactive like the
            // payout row.
            help.SymbolsPF = Child(root, "PaytableRowPF");
            help.SymbolsPF.AddComponent<PayoutRowView>();
            help.SymbolsPF.SetActive(false);
            help.PayoutTextPF = Child(root, "PaytableTextPF");
            help.PayoutTextPF.SetActive(false);
            // A second AnimationData, separate from the mini-games' shared one, with the same
            // Effects amounts and the durations set below.
            var animation = Effects(ScriptableObject.CreateInstance<AnimationData>());
            // Chained assignment: the pulse, popup-move and screen-shake durations all become 0.3.
            animation.PulseDuration = animation.PopupMoveDuration = animation.ScreenShakeDuration = 0.3f;
            animation.TimeBetweenPulses = 2;
            animation.TransformPulseDuration = 0.5f;
            // Only animations whose data is still unset get this asset, so data set earlier is
            // kept.
            foreach (var a in root.GetComponentsInChildren<AnimationBase>(true)) if (!a.data) a.data = animation;
            foreach (var p in root.GetComponentsInChildren<PulseTransformsAnimation>(true)) if (!p.data) p.data = animation;
        }

        /// <summary>The amounts the scene's animations move by (a shake's reach, a pulse's size).</summary>
        static AnimationData Effects(AnimationData data)
        {
            // Shared by both AnimationData assets of a build, so the slot screen and the
            // mini-games use the same amounts.
            data.ScreenShakeAmount = new Vector3(20, 20, 0);
            data.PulsePunch = new Vector3(0.1f, 0.1f, 0);
            data.TransformPulseAmount = 1.1f;
            return data;
        }

        /// <summary>
        /// Three arrows per direction, "Up1" to "Up3" and "Down1" to "Down3". Each click sends the
        /// reel index r - 1, from 0 to 2, to the arrow's method.
        /// </summary>
        static ReviewArrowView[] Arrows(GameObject parent, string dir, string method) =>
            Enumerable.Range(1, 3).Select(r =>
            {
                var button = Btn(parent, dir + r);
                var arrow = button.gameObject.AddComponent<ReviewArrowView>();
                arrow.main_canvasGroup = button.gameObject.AddComponent<CanvasGroup>();
                arrow.text_canvasGroup = Comp<CanvasGroup>(button.gameObject, dir + r + "Hint"); // the count shows with its hint
                arrow.NudgesCountText = Comp<TMPro.TextMeshProUGUI>(arrow.text_canvasGroup.gameObject, "NudgesCountText");
                button.onClick.AddPersistentListener(arrow, method, r - 1);
                return arrow;
            }).ToArray();

        /// <summary>The renderer's part for a reel: names the symbols in its three visible rows, top to bottom.</summary>
        public class ReelLabel : MonoBehaviour
        {
            /// <summary>
            /// The Text written every frame; it sits beside the reels, not under this reel.
            /// </summary>
            public Text text;
            /// <summary>
            /// Runs in LateUpdate, after every Update of the frame. Active SymbolViews are sorted
            /// top to bottom and the top one is skipped. With y values of 200, 100, 0, -100 and
            /// -200, it names those at 100, 0 and -100. "Sym_Cherry" shows as "Cherry", and a
            /// symbol without a sprite shows "-".
            /// </summary>
            void LateUpdate() => text.text = string.Join(" / ", GetComponentsInChildren<SymbolView>().OrderByDescending(v => v.transform.localPosition.y)
                .Skip(1).Take(3).Select(v => v.symbolImage.sprite ? v.symbolImage.sprite.name.Replace("Sym_", "") : "-"));
        }

        /// <summary>Mini-game windows of the slot scene (host/SlotMiniGames.cs).</summary>
        static partial void SlotMiniGames(GameObject contextRoot, InspectorContextPlugin inspector);
    }
}
