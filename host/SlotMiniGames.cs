// The slot scene's mini-games: each game's plugin on the slot context, its window with its settings and views,
// the prefabs (cards, fruits, bombs, wedges, candies, moles) as blank placeholders, as the scene held them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Context;
using Zalvelix.Extensions.ResettablePromise;
using Zalvelix.ZalneZo.Context;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The assembly that holds MiniGamesManager. Fill walks a behaviour's type chain only while
        /// the types belong to it, so the project's own fields get blanks and fields declared by
        /// UnityEngine or other libraries are left alone.
        /// </summary>
        static Assembly s_game;
        /// <summary>
        /// The root of every template the mini-games use. It is made inactive as soon as it exists,
        /// so the templates built under it never run where they stand.
        /// </summary>
        static GameObject s_prefabs;
        /// <summary>
        /// One AnimationData shared by every field Fill fills. It is cleared at the start of each
        /// build, so each new slot scene makes its own the first time one is needed.
        /// </summary>
        static AnimationData s_animation;

        /// <summary>
        /// The order of the steps matters. The art lookup comes first, then each game's window,
        /// then the testing panel, then EvtaVik, and Fill last. TestingPanel counts the settings
        /// behaviours the game builders added. Fill runs after every explicit reference is set, so
        /// it only blanks what is still empty.
        /// </summary>
        static partial void SlotMiniGames(GameObject root, InspectorContextPlugin inspector)
        {
            s_game = typeof(MiniGamesManager).Assembly;
            s_animation = null;
            // The catalogue is read when the slot's data is ready; the manager resolves "OnMiniGamesSet" then.
            root.GetComponent<MiniGamesContextPlugin>().WaitForFeature = SlotReady;
            // WaitForFeature is the same cached SlotReady that the title and user-data plugins
            // stall on and the lobby's loader buttons wait for. The "OnMiniGamesSet" entry
            // replaces any entry of that key; it does not depend on context readiness, and its
            // stall list is empty rather than null.
            root.GetComponent<ContextReadyDependencyContextPlugin>().promiseMap["OnMiniGamesSet"] = new ResettablePromise { DependOnContextReady = false, stallFeaturesTillReady = new Zalvelix.Extensions.Services.Unity.DependencyFeatureData[0] };
            // The scene's art lookup: the card faces and the moles, blank sprites named after their assets.
            var resources = ScriptableObject.CreateInstance<SlotGameResources>();
            // Each pair is a directory and its item ids, and each sprite loads from directory +
            // "/" + id. For example, "Memory/card0" under "MemoryContext" loads
            // "MemoryContext/Memory/card0". Resources.Load gives null when no such sprite exists.
            foreach (var (directory, items) in new[] { ("MemoryContext", new[] { "Memory/card0", "Memory/card1", "Memory/card2", "Memory/card3", "Memory/card4", "Memory/skull" }),
                ("WhackAMole", new[] { "CommonMole", "UncommonMole", "RareMole", "EvilMole" }) })
                resources.ResourceList.Add(new SlotGameResources.GameResourceGroup { Directory = directory,
                    Images = items.Select(i => new SlotGameResources.GameResource { ItemID = i, Image = Art(directory + "/" + i) }).ToArray() });
            // Runs only once both groups are in ResourceList, so whatever it builds sees both
            // directories.
            resources.SetDatabase();
            Inject(inspector, "SlotGameResources", resources);
            var games = Child(root, "MiniGames");
            s_prefabs = Child(root, "MiniGamePrefabs");
            // A child of an inactive object stays inactive in the hierarchy whatever its own flag
            // is. A template can therefore keep its own flag on, as RewardRow does, and still not
            // run until copied under an active parent.
            s_prefabs.SetActive(false);

            Memory(root, games);
            NinjaAndRoulette(root, games);
            CandyAndWhackAMole(root, games);
            // Counts the IMiniGameSettings under the games root, inactive ones included. There is
            // one lock toggle per settings behaviour found, so a game without one gets no toggle.
            TestingPanel(root, games.GetComponentsInChildren<IMiniGameSettings>(true).Length);

            // EvtaVik: its plugin binds its data, views and signals (nothing dispatches them).
            var evtaVik = Child(root, "EvtaVik");
            // The context plugin goes on the root beside the other slot plugins, while its data
            // and view sit on the "EvtaVik" child; its "evtavikData" is given that data component.
            Set(root.AddComponent<EvtaVik.EvtaVikContext>(), "evtavikData", evtaVik.AddComponent<EvtaVik.EvtaVikData>());
            evtaVik.AddComponent<EvtaVikView>();

            // Only the games root and the templates are filled, not the whole context. Both are
            // filled after every builder above has set its own references.
            Fill(games);
            Fill(s_prefabs);
        }

        // The other games' windows, each pair in its own file.
        static partial void NinjaAndRoulette(GameObject root, GameObject games);
        static partial void CandyAndWhackAMole(GameObject root, GameObject games);

        /// <summary>A mini-game window: WindowView (its own content), CanvasGroup, Canvas.</summary>
        static GameObject MiniWindow(GameObject parent, string name)
        {
            // InnerContent starts as the window itself. A game that keeps its splash beside its
            // board, as Ninja does, points it at the board afterwards.
            var window = Child(parent, name);
            window.AddComponent<WindowView>().InnerContent = window;
            // Roulette's splash fetches this CanvasGroup back from the window as its GameRoot, so
            // the window must carry it.
            window.AddComponent<CanvasGroup>();
            window.AddComponent<Canvas>();
            return window;
        }

        /// <summary>
        /// A button with an Image graphic whose click calls target's method, chosen by the name
        /// string passed in.
        /// </summary>
        static Button MiniButton(GameObject parent, string name, MonoBehaviour target, string method)
        {
            var button = Btn(parent, name);
            button.gameObject.AddComponent<Image>();
            button.onClick.AddPersistentListener(target, method);
            return button;
        }

        static Text Label(GameObject parent, string name) => Comp<Text>(parent, name);

        /// <summary>A reward table: the row prefabs (left text, reward image, right text, pulse) and the rows' parent.</summary>
        static MiniGameRewardsView Rewards(GameObject parent, string name)
        {
            // Each call makes its own pair of row templates under s_prefabs. A game with two
            // tables, as Memory has, leaves two rows of each name there.
            var rewards = Comp<MiniGameRewardsView>(parent, name);
            rewards.Content = Child(rewards.gameObject, "Rows");
            rewards.RowPF = RewardRow("RewardRow");
            rewards.SpecialRowPF = RewardRow("WinningRewardRow");
            return rewards;
        }

        static GameObject RewardRow(string name)
        {
            var row = Comp<MiniGameRewardRowView>(s_prefabs, name);
            row.LeftText = Label(row.gameObject, "Points");
            row.CenterImage = Comp<Image>(row.gameObject, "Reward");
            row.RightText = Label(row.gameObject, "Amount");
            row.PulseTransformationAnimation = row.gameObject.AddComponent<PulseTransformsAnimation>();
            // Active in itself though its parent is not, so a copy placed under an active parent
            // shows at once.
            row.gameObject.SetActive(true);
            return row.gameObject;
        }

        /// <summary>
        /// Loads from a Resources folder by path without extension, giving null when no sprite is
        /// found there.
        /// </summary>
        static Sprite Art(string path) => Resources.Load<Sprite>(path);

        // ---- Memory ("MemoryCardGame") ----
        static void Memory(GameObject root, GameObject games)
        {
            // The plugin is added first and fetched back below to receive the settings;
            // GetComponent returns the first SetupMemoryGameContext on the root.
            root.AddComponent<MemoryGame.contexts.SetupMemoryGameContext>();
            var window = MiniWindow(games, "Memory Game Window");
            var settings = window.AddComponent<MemoryGame.models.ModelMemoryGameSettings>();
            root.GetComponent<MemoryGame.contexts.SetupMemoryGameContext>().settings = settings;
            window.AddComponent<MemoryGame.views.DealerMemoryGameView>();
            // Two separate sources on the window, one for music and one for game sounds.
            settings.MusicChannel = window.AddComponent<AudioSource>();
            settings.GameChannel = window.AddComponent<AudioSource>();
            settings.SpriteCardsBack = new[] { Art("Memory/back") };

            var board = Child(window, "MemoryBoard");
            var boardGroup = board.AddComponent<CanvasGroup>();
            var cards = Comp<MemoryGame.views.GridLayoutMemoryGameView>(board, "Cards");
            var grid = cards.GetComponent<GridLayoutGroup>(); // the view requires one
            cards.LayoutGroup = grid;
            // The deck's grid, centred on the screen: four columns of 200 x 250 cards.
            grid.cellSize = new Vector2(200, 250);
            // Four cells of 200 plus three gaps of 10 make 830, the width set below. Three rows
            // take 3 × 250 + 2 × 10 = 770 of the 800 height.
            grid.spacing = new Vector2(10, 10);
            ((RectTransform)cards.transform).sizeDelta = new Vector2(830, 800);
            // (540, 960) is half of 1080 × 1920, the same centre the Ninja camera and tap areas
            // compute from the screen size.
            cards.transform.localPosition = new Vector3(540, 960, 0);
            // The settings hold the grid view itself, not its GridLayoutGroup.
            settings.LayoutGroup = cards;
            Comp<MemoryGame.views.TimerMemoryGameView>(board, "MemoryTimer");
            var score = Comp<MemoryGame.views.ScoreMemoryGameView>(board, "MemoryScore");
            score.CoinsText = Label(score.gameObject, "MemoryCoins");
            score.MiniGameRewardsView = Rewards(score.gameObject, "MemoryRewardsPreview");

            // The card template carries its Image, sound and spawn animation on its root, with
            // face and shadow as child images. The settings hold it as the card prefab.
            var card = Comp<MemoryGame.views.CardMemoryGameView>(s_prefabs, "MemoryCard");
            card.gameObject.AddComponent<Image>();
            card.gameObject.AddComponent<AudioSource>();
            card.gameObject.AddComponent<CardSpawnAnimation>();
            card.Face = Comp<Image>(card.gameObject, "Face");
            card.Shadow = Comp<Image>(card.gameObject, "Shadow");
            card.ScaleUpDownAnimation = card.gameObject.AddComponent<ScaleUpDownAnimation>();
            settings.CardPrefab = card.gameObject;

            var splash = Comp<MemoryGame.views.SplashMemoryGameView>(window, "MemorySplash");
            // The splash is given the board's CanvasGroup, not the one MiniWindow put on the
            // window.
            splash.GameWindow = boardGroup;
            splash.StartScreen = Comp<CanvasGroup>(splash.gameObject, "MemoryStartScreen");
            Label(splash.StartScreen.gameObject, "MemoryTitle").text = "MEMORY";
            // The start and continue buttons call the same splash method, spelled as it is there.
            MiniButton(splash.StartScreen.gameObject, "MemoryStart", splash, "OnEndOrCountinueButtonPressed");
            splash.EndScreen = Comp<CanvasGroup>(splash.gameObject, "MemoryEndScreen");
            splash.CoinsText = Label(splash.EndScreen.gameObject, "MemoryFinalCoins");
            splash.MiniGameRewardsView = Rewards(splash.EndScreen.gameObject, "MemoryRewards");
            MiniButton(splash.EndScreen.gameObject, "MemoryContinue", splash, "OnEndOrCountinueButtonPressed");
        }

        /// <summary>The testing panel (CoreSlotsSettings.Testing): a lock toggle per game (the mediator pairs them with the games by index), "force mini-game" rigs the reels with stars.</summary>
        static void TestingPanel(GameObject root, int gameCount)
        {
            // The tools sit on the context root, outside the games root. Their toggles are
            // therefore not counted as games, and Fill never reaches them.
            var tools = Comp<MiniGameTools>(root, "MiniGameTools");
            MiniButton(tools.gameObject, "MiniGameToolsButton", tools, "ToggleMenu");
            tools.TournamentPanelView = Child(tools.gameObject, "TournamentPanelSlot");
            var panel = Comp<MiniGameTestingView>(tools.gameObject, "MiniGameTestingPanel");
            tools.MiniGameButtons = panel.gameObject;
            // The panel starts hidden; the tools hold it as MiniGameButtons, and their
            // "ToggleMenu" button is wired to the tools.
            panel.gameObject.SetActive(false);
            // Makes a Toggle child of the panel with a TextMeshPro label child named after it. For
            // example, "ForceMiniGame" gets "ForceMiniGameLabel".
            Toggle MakeToggle(string name)
            {
                var toggle = Comp<Toggle>(panel.gameObject, name);
                Comp<TMPro.TextMeshProUGUI>(toggle.gameObject, name + "Label");
                return toggle;
            }
            panel.ForceMinigame = MakeToggle("ForceMiniGame");
            panel.ForceMinigame.isOn = false;
            // Numbered from 1, so three games give "MiniGameUnlocked1" to "MiniGameUnlocked3". A
            // count of zero gives an empty array.
            panel.MinigameToggles = Enumerable.Range(1, gameCount).Select(i => MakeToggle("MiniGameUnlocked" + i)).ToArray();
            // Every game starts unlocked.
            foreach (var t in panel.MinigameToggles) t.isOn = true;
            // Three entries, each an array of sixteen copies of the id 7.
            panel.RiggedSlots = Enumerable.Range(0, 3).Select(_ => new MiniGameTestingView.TestSlotIDs { slotIds = Enumerable.Repeat(7, 16).ToArray() }).ToArray();
            // Empty arrays rather than null, so a loop over any of them runs zero times instead of
            // meeting null.
            panel.MiniGameButtons = new Button[0];
            panel.MiniGameText = new Text[0];
            panel.GiveButtons = new Button[0];
            panel.GiveText = new Text[0];
        }

        /// <summary>
        /// Missing art is a blank placeholder: every unset component or GameObject reference of the project's own
        /// behaviours under go (views, settings, animations, prefabs) gets a blank child object.
        /// </summary>
        static void Fill(GameObject go)
        {
            // GetComponentsInChildren is asked again on every pass. Behaviours that appear under
            // go during one pass are therefore visited on the next, up to three passes in all.
            for (int pass = 0; pass < 3; pass++)
                foreach (var behaviour in go.GetComponentsInChildren<MonoBehaviour>(true))
                    for (var t = behaviour.GetType(); t != null && t.Assembly == s_game; t = t.BaseType)
                    {
                        // The chain runs from the concrete type up through its bases and stops at
                        // the first type outside s_game, so inherited fields of project base
                        // classes are filled too. DeclaredOnly keeps each level to its own fields,
                        // so every field is met once, at the type that declares it.
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.FieldType == typeof(AnimationData) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && !(f.GetValue(behaviour) as AnimationData))
                                f.SetValue(behaviour, s_animation ??= Effects(ScriptableObject.CreateInstance<AnimationData>()));
                        // The level's remaining reference fields are handed to FillFields with the
                        // type whose fields they are.
                        FillFields(behaviour, t);
                    }
        }
    }
}
