// The slot scene's Ninja ("SlasherGame") and Roulette ("RouletteWheel") mini-games: plugins, windows, views and
// prefabs (fruits, bombs, wedges) as blank placeholders, as the scene held them.
using MainGame.model;
using NinjaGame.view;
using RouletteGame.view;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The layer of fruits and bombs: they pass through each other and meet only the slasher.</summary>
        const int SlashableLayer = 8;

        /// <summary>
        /// Ninja is built first, then Roulette, both under the same games root.
        /// </summary>
        static partial void NinjaAndRoulette(GameObject root, GameObject games)
        {
            Ninja(root, games);
            Roulette(root, games);
        }

        // A full-screen tap area (a person taps anywhere on the splash).
        static Button TapArea(GameObject parent, string name, MonoBehaviour target, string method)
        {
            // Covers the whole screen as measured at build time. On a 1080 × 1920 screen it is
            // 1080 × 1920 and offset to (540, 960); a later resize is not followed.
            var tap = MiniButton(parent, name, target, method);
            ((RectTransform)tap.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            tap.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            return tap;
        }

        static CanvasGroup Hidden(GameObject parent, string name)
        {
            // Invisible, and raycasts pass through it, so the screen neither shows nor catches
            // taps until its alpha and raycast flag are raised.
            var group = Comp<CanvasGroup>(parent, name);
            group.alpha = 0;
            group.blocksRaycasts = false;
            return group;
        }

        // ---- Ninja ("SlasherGame") ----
        static void Ninja(GameObject root, GameObject games)
        {
            root.AddComponent<NinjaGame.context.SetupNinjaGameContext>();
            // A global Physics2D setting, not one scoped to this scene. Bodies on the slashable
            // layer stop colliding with each other everywhere, and the rule stays after the scene
            // is gone.
            Physics2D.IgnoreLayerCollision(SlashableLayer, SlashableLayer);
            var window = MiniWindow(games, "Ninja Game Window");
            window.AddComponent<GameWindowNinjaGameView>();
            // The reward table below has RangeOfPoints values rising 50, 150, 300, 500. The first
            // three pay coins (50, 200, 500), and the last pays one multi_boost.
            var settings = window.AddComponent<NinjaGame.model.ModelNinjaGameSettings>();
            // The catalogue item has no reward table for this game: the scene's inspector held it.
            settings.MiniGameRewardBuckets = new[] { Bucket(50, "coins", 50), Bucket(150, "coins", 200), Bucket(300, "coins", 500), Bucket(500, "multi_boost", 1) };
            // The payload on the window gives the start screen its title image path and its
            // instruction text.
            var payload = window.AddComponent<ModelMainGameSplashScreenPayload>();
            payload.OpenScreenTitleImagePath = "Ninja/title";
            payload.OpenScreenInstructions = "Swipe to slice the fruit, avoid the bombs!";

            // The camera maps world units to screen pixels (a 1080 x 1920 screen).
            var cam = Comp<Camera>(window, "NinjaCam");
            // A tag must be defined in the project's tag list before it can be assigned; Unity
            // throws otherwise.
            cam.gameObject.tag = "NinjaCam";
            cam.orthographic = true;
            // An orthographic size is half the view's height in world units. 1920 / 2 = 960 gives
            // one unit per pixel, which is why the collider sizes below are in pixels.
            cam.orthographicSize = Screen.height / 2f;
            // With size 960 and a 1080 × 1920 view, centring at (540, 960) makes the view span 0
            // to 1080 and 0 to 1920 from the parent's origin.
            cam.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

            var board = Child(window, "NinjaBoard");
            // The window's content is the board; the splash beside it stays active (it opens as the window is shown).
            window.GetComponent<WindowView>().InnerContent = board;
            // Each counter's view is added on the counter's own object and holds that counter as
            // its UI_Text.
            var score = Counter(board, "NinjaScore");
            score.gameObject.AddComponent<CoinsCounterNinjaGameView>().UI_Text = score;
            var combo = Counter(board, "NinjaCombo");
            combo.gameObject.AddComponent<ComboTrackerNinjaGameView>().UI_Text = combo;
            var sliced = Counter(board, "NinjaFruitsSliced");
            sliced.gameObject.AddComponent<NinjaFruitSlashedUIView>().UI_Text = sliced;
            // The timer does not start by itself, its completion event is a new empty UnityEvent,
            // and the "ss" format shows seconds only.
            var timer = Comp<TimerToTextRenderer>(board, "NinjaTimer");
            Set(timer, "runTimerOnStart", false);
            Set(timer, "OnTimeComplete", new UnityEvent());
            timer.timerFormat = "ss";
            // The renderer writes to a TextMeshPro text on its own object, and the game's timer
            // view holds that renderer.
            timer.textMesh = timer.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            timer.gameObject.AddComponent<TimerNinjaGameView>().UI_Text = timer;
            // The audio view sits on its own child, while its music source is added on the board.
            Comp<AudioManagerNinjaGameView>(board, "NinjaAudio").BGMChannel = board.AddComponent<AudioSource>();

            var spawner = Comp<SpawnerNinjaGameView>(board, "NinjaSpawner");
            // Both templates are 150 pixels across: the fruit has a 150 × 150 box, and the bomb a
            // circle of radius 75.
            spawner.FruitPrefab = Slashable<FruitColliderView>("Fruit", 150);
            spawner.BombPrefab = Slashable<BombColliderView>("Bomb", 150);
            var slasher = Comp<SlasherMovementNinjaGameView>(board, "NinjaSlasher");
            slasher.TrailRenderer = slasher.gameObject.AddComponent<TrailRenderer>();
            // The blade's 40 × 40 box starts disabled and is handed to the slasher view, whose
            // trail sits on the same object.
            var blade = slasher.gameObject.AddComponent<BoxCollider2D>();
            blade.size = new Vector2(40, 40);
            blade.enabled = false;
            slasher.Collider2D = blade;
            var popups = Comp<ComboUISpawnerNinjaGameView>(board, "NinjaComboPopups");
            // The popup template has its text, body and CanvasGroup, fades over one second, and is
            // saved inactive, so copies of it start inactive too.
            var popup = Comp<ComboUINinjaGameView>(s_prefabs, "ComboPopup");
            popup.text = Label(popup.gameObject, "ComboText");
            popup.rigid = popup.gameObject.AddComponent<Rigidbody2D>();
            popup.group = popup.gameObject.AddComponent<CanvasGroup>();
            popup.FadeDuration = 1;
            popup.gameObject.SetActive(false);
            popups.ComboUIPrefab = popup.gameObject;

            var splash = Comp<SplashScreenNinjaGameView>(window, "NinjaSplash");
            // The whole splash is hidden through its own CanvasGroup, at alpha 0 with raycasts
            // off. This is the same state Hidden gives its two screens below.
            splash.SplashScreensCanvasGroup = splash.gameObject.AddComponent<CanvasGroup>();
            splash.SplashScreensCanvasGroup.alpha = 0;
            splash.SplashScreensCanvasGroup.blocksRaycasts = false;
            // The start and end screens use equal settings: half a second of fade, half a second
            // after it, and waiting for input. The tap areas below call the splash's
            // "ContinueOnPointerClick".
            splash.StartSplashScreenSettings = new ModelSplashScreenSettings { FadeDuration = 0.5f, PostFadeDuration = 0.5f, WaitForInput = true };
            splash.EndSplashScreenSettings = new ModelSplashScreenSettings { FadeDuration = 0.5f, PostFadeDuration = 0.5f, WaitForInput = true };
            splash.StartScreenCanvasGroup = Hidden(splash.gameObject, "NinjaStartScreen");
            splash.TitleImage = Comp<Image>(splash.StartScreenCanvasGroup.gameObject, "NinjaTitle");
            splash.OpenDescription = Label(splash.StartScreenCanvasGroup.gameObject, "NinjaInstructions");
            TapArea(splash.StartScreenCanvasGroup.gameObject, "NinjaTapToStart", splash, "ContinueOnPointerClick");
            splash.EndScreenCanvasGroup = Hidden(splash.gameObject, "NinjaEndScreen");
            splash.PointScore = Label(splash.EndScreenCanvasGroup.gameObject, "NinjaFinalScore");
            splash.RewardsTable = Rewards(splash.EndScreenCanvasGroup.gameObject, "NinjaRewards");
            TapArea(splash.EndScreenCanvasGroup.gameObject, "NinjaTapToContinue", splash, "ContinueOnPointerClick");
        }

        /// <summary>
        /// Builds one reward bucket from its RangeOfPoints, reward type and amount, as used in the
        /// table above.
        /// </summary>
        static MiniGameRewardBucket Bucket(int range, string type, int amount) => new MiniGameRewardBucket { RangeOfPoints = range, RewardType = type, RewardAmount = amount };

        // A fruit or bomb prefab (saved inactive: the spawner activates each copy once placed): its view, a collider of
        // the given size in pixels, a body, its sprite, a sound on a child, and the movement along its path.
        static GameObject Slashable<T>(string name, float size) where T : Component
        {
            var go = Child(s_prefabs, name);
            // On the slashable layer, so copies ignore each other through the collision rule set
            // in Ninja.
            go.layer = SlashableLayer;
            var view = go.AddComponent<T>();
            var body = go.AddComponent<Rigidbody2D>();
            // A kinematic body is not moved by gravity or forces; only script moves it.
            body.isKinematic = true;
            var image = go.AddComponent<SpriteRenderer>();
            // Loads "Ninja/Fruit" or "Ninja/Bomb". A null result leaves the renderer without a
            // sprite.
            image.sprite = Art("Ninja/" + name);
            var sound = Comp<AudioSource>(go, name + "Sound");
            // The type argument picks the collider and the fields. A fruit gets a box of size ×
            // size, a bomb a circle of radius size / 2, and any other T gets neither collider nor
            // field wiring.
            if (view is FruitColliderView fruit)
            {
                fruit.collider2d = go.AddComponent<BoxCollider2D>();
                fruit.collider2d.size = new Vector2(size, size);
                fruit.body = body; fruit.fruitImage = image; fruit.fruitAudio = sound;
            }
            else if (view is BombColliderView bomb)
            {
                bomb.collider2d = go.AddComponent<CircleCollider2D>();
                bomb.collider2d.radius = size / 2;
                bomb.body = body; bomb.bombImage = image; bomb.AudioSource = sound;
            }
            go.AddComponent<SlashableMovementNinjaGameView>();
            go.SetActive(false);
            return go;
        }

        // ---- Roulette ("RouletteWheel") ----
        static void Roulette(GameObject root, GameObject games)
        {
            var plugin = root.AddComponent<RouletteGame.context.SetupRouletteGameContext>();
            var window = MiniWindow(games, "Roulette Game Window");
            var settings = window.AddComponent<RouletteGame.model.ModelRouletteGameSettings>();
            // The plugin's "settings" is given the settings component on the window.
            Set(plugin, "settings", settings);

            var board = Child(window, "RouletteBoard");
            var boardGroup = board.AddComponent<CanvasGroup>();
            // The board's art, from the "minigames/roulette" asset bundle.
            var art = Comp<PullImageFromAssetPack>(board, "RouletteBoardArt");
            art.gameObject.AddComponent<Image>();
            // The art object is named "RouletteBoard" with a texture size of 512 × 512, and an
            // Image sits on the same object.
            art.nameThing = "RouletteBoard";
            art.textureWidthHeight = new Vector2(512, 512);
            var wheel = Comp<WheelRouletteGameView>(board, "RouletteWheel");
            // The wheel holds the whole window, not just the board.
            wheel.RouletteGameWindow = window;
            // The picker sits 400 units above a pivot of its own, so rotating the pivot swings the
            // picker around that point; the wheel holds the picker's transform.
            var pivot = Child(board, "RoulettePickerPivot");
            var picker = Comp<PickerRouletteGameView>(pivot, "RoulettePicker");
            picker.transform.localPosition = new Vector3(0, 400, 0);   // the picker points down at the wheel's top
            wheel.Picker = picker.transform;

            // The wedge template has its background on its root, an overlay image and an amount
            // label as children, and a scale animation. The wheel holds it as wedgePrefab.
            var wedge = Comp<WedgeRouletteGameView>(s_prefabs, "Wedge");
            wedge.Background = wedge.gameObject.AddComponent<Image>();
            wedge.Overlay = Comp<Image>(wedge.gameObject, "WedgeOverlay");
            wedge.AmountText = Label(wedge.gameObject, "WedgeAmount");
            wedge.ScaleUpDownAnimation = wedge.gameObject.AddComponent<ScaleUpDownAnimation>();
            wheel.wedgePrefab = wedge.gameObject;

            // Each button's click goes to a view added on the button's own object: Spin calls
            // "SpinWheel" and Stop calls "QuitGame".
            var spin = Btn(board, "RouletteSpin");
            spin.gameObject.AddComponent<Image>();
            spin.onClick.AddPersistentListener(spin.gameObject.AddComponent<SpinButtonRouletteGameView>(), "SpinWheel");
            var stop = Btn(board, "RouletteStop");
            stop.gameObject.AddComponent<Image>();
            stop.onClick.AddPersistentListener(stop.gameObject.AddComponent<QuitButtonRouletteGameView>(), "QuitGame");
            // The three counter views sit on Text labels: the coins, multiplier and spins-left
            // readouts.
            Label(board, "RouletteCoins").gameObject.AddComponent<CoinsCounterRouletteGameView>();
            Label(board, "RouletteMultiplier").gameObject.AddComponent<MultiplierCounterRouletteGameView>();
            Label(board, "RouletteSpinsLeft").gameObject.AddComponent<SpinCounterRouletteGameView>();
            Comp<BonusSliderRouletteGameView>(board, "RouletteBonus");
            // Two separate sources on the audio view's own object, one for music and one for
            // effects.
            var audio = Comp<AudioManagerRouletteGameView>(board, "RouletteAudio");
            audio.BGMChannel = audio.gameObject.AddComponent<AudioSource>();
            audio.SFXChannel = audio.gameObject.AddComponent<AudioSource>();

            var splash = Comp<SplashRouletteGameView>(window, "RouletteSplash");
            // The splash holds two CanvasGroups: the board's as GameWindow, and the window's own,
            // added by MiniWindow, as GameRoot. Without MiniWindow's group, GetComponent would
            // give null.
            splash.GameWindow = boardGroup;
            splash.GameRoot = window.GetComponent<CanvasGroup>();
            splash.FadeDuration = 0.5f;
            // Both screens start hidden through Hidden, and their buttons call the same splash
            // method.
            splash.StartScreen = Hidden(splash.gameObject, "RouletteStartScreen");
            Label(splash.StartScreen.gameObject, "RouletteTitle").text = "ROULETTE";
            splash.InstructionText = Label(splash.StartScreen.gameObject, "RouletteInstructions");
            MiniButton(splash.StartScreen.gameObject, "RouletteStart", splash, "OnEndOrCountinueButtonPressed");
            splash.EndScreen = Hidden(splash.gameObject, "RouletteEndScreen");
            splash.MiniGameRewardsView = Rewards(splash.EndScreen.gameObject, "RouletteRewards");
            MiniButton(splash.EndScreen.gameObject, "RouletteContinue", splash, "OnEndOrCountinueButtonPressed");
        }
    }
}
