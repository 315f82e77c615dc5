// The slot scene's Candy Catch and Whack-a-Mole: each game's plugin on the slot context, its window with its
// settings and views, the candy prefabs and the moles as blank placeholders, wired as the scene held them.
using CandyCatch;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds Candy Catch, then Whack-a-Mole, each in its own window under games, with its
        /// setup context added to root.
        /// </summary>
        static partial void CandyAndWhackAMole(GameObject root, GameObject games)
        {
            CandyCatchGame(root, games);
            WhackAMole(root, games);
        }

        /// <summary>
        /// Takes flat time/value pairs, so tv.Length / 2 keys are made and an odd trailing value is
        /// dropped. For example, Curve(0, 1, 0.3f, 1.3f, 1, 0) gives keys (0,1), (0.3,1.3) and
        /// (1,0).
        /// </summary>
        static AnimationCurve Curve(params float[] tv)
        {
            var keys = new Keyframe[tv.Length / 2];
            for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(tv[2 * i], tv[2 * i + 1]);
            return new AnimationCurve(keys);
        }

        // ---- Candy Catch ("CandyCatchGame") ----
        static void CandyCatchGame(GameObject root, GameObject games)
        {
            var window = MiniWindow(games, "Candy Catch Window");
            var settings = window.AddComponent<CandyCatchGameSettings>();
            // The settings component lives on the window, and the context on root is handed that
            // same instance.
            root.AddComponent<SetupCandyCatchGameContext>().settings = settings;
            var view = window.AddComponent<CandyCatchGameView>();
            view.WindowViewObj = window;

            var board = Child(window, "CandyBoard");
            // The board's CanvasGroup is passed to the splash view below as its GameWindow.
            var boardGroup = board.AddComponent<CanvasGroup>();
            view.CandiesCaughtText = Label(board, "CandiesCaught");
            view.ComboText = Label(board, "CandyCombo");
            view.BadCandiesCaughtText = Label(board, "BadCandiesCaught");
            view.TimerToTextRenderer = Comp<TimerToTextRenderer>(board, "CandyTimer");
            // The timer's TextMeshProUGUI is added to the renderer's own object and assigned as
            // its textMesh.
            view.TimerToTextRenderer.textMesh = view.TimerToTextRenderer.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            view.TimerToTextRenderer.timerFormat = "ss";
            // The runTimerOnStart field is named by string through Set, so it is not assigned
            // directly.
            Set(view.TimerToTextRenderer, "runTimerOnStart", false);
            // A screen-space camera canvas (1080 x 1920, orthographic size 5): one world unit is 192 pixels.
            var field = Child(board, "CandyField");
            view.MainCanvas = (RectTransform)field.transform;
            view.MainCanvas.sizeDelta = new Vector2(1080, 1920);
            // Following the existing scale rule, SpawnHeight 600 lies 3.125 units up. The spawn
            // range -450..450 stays inside the canvas's ±540 half-width.
            field.transform.localScale = Vector3.one * (10f / 1920);
            var canvas = field.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            // The camera is a child of the board, placed 10 units back along z so it looks at the
            // canvas.
            canvas.worldCamera = Comp<Camera>(board, "CandyCam");
            canvas.worldCamera.orthographic = true;
            canvas.worldCamera.transform.localPosition = new Vector3(0, 0, -10);
            view.CandyHolder = Child(field, "Candies").transform;
            view.SpawnHeight = 600;
            view.SpawnWidth = new Vector2(-450, 450);
            view.ScreenShakeAnimation = field.AddComponent<ScreenShakeAnimation>();
            // The candy prefabs are created under the shared s_prefabs holder, not inside this
            // window.
            view.GoodCandyPrefab = Candy<GoodCandy>("GoodCandy", CandyType.Good);
            view.BadCandyPrefab = Candy<BadCandy>("BadCandy", CandyType.Bad);
            view.ComboCandyPrefab = Candy<ComboCandy>("ComboCandy", CandyType.Combo);

            var splash = Comp<SplashCandyCatchGameView>(window, "CandySplash");
            splash.GameWindow = boardGroup;
            splash.StartScreen = Comp<CanvasGroup>(splash.gameObject, "CandyStartScreen");
            Label(splash.StartScreen.gameObject, "CandyTitle").text = "CANDY CATCH";
            // The start and continue buttons both call the same handler, named by string exactly
            // as spelled.
            MiniButton(splash.StartScreen.gameObject, "CandyStart", splash, "OnEndOrCountinueButtonPressed");
            splash.EndScreen = Comp<CanvasGroup>(splash.gameObject, "CandyEndScreen");
            // Both splash screens start fully transparent.
            splash.StartScreen.alpha = splash.EndScreen.alpha = 0;
            splash.FinalCoinsText = Label(splash.EndScreen.gameObject, "CandyFinalCoins");
            splash.MiniGameRewardsView = Rewards(splash.EndScreen.gameObject, "CandyRewards");
            MiniButton(splash.EndScreen.gameObject, "CandyContinue", splash, "OnEndOrCountinueButtonPressed");
        }

        /// <summary>
        /// The generic type picks the candy class, and type sets its CandyType. The sprite comes
        /// from Art under "Candy/" plus the prefab name, e.g. "Candy/GoodCandy".
        /// </summary>
        static GameObject Candy<T>(string name, CandyType type) where T : CandyPiece
        {
            var candy = Comp<T>(s_prefabs, name);
            candy.Type = type;
            candy.image = candy.gameObject.AddComponent<Image>();
            candy.image.sprite = Art("Candy/" + name);
            ((RectTransform)candy.transform).sizeDelta = new Vector2(120, 120);
            // The animation curve runs 1 → 1.3 → 0 over times 0, 0.3 and 1.
            candy.AnimCurve = Curve(0, 1, 0.3f, 1.3f, 1, 0);
            return candy.gameObject;
        }

        // ---- Whack-a-Mole ("WhackAttack") ----
        static void WhackAMole(GameObject root, GameObject games)
        {
            var window = MiniWindow(games, "Whack A Mole Window");
            var settings = window.AddComponent<WhackAMoleSettings>();
            // The game does not start on its own. The start panel's button calls
            // OnStartGameClicked further down.
            settings.PlayOnstart = false;
            // Both curves are linear, from (0,0) to (1,1).
            settings.spawnTimeCurve = Curve(0, 0, 1, 1);
            settings.MoleDurationCurve = Curve(0, 0, 1, 1);
            root.AddComponent<SetupWhackAMoleContext>().whackAMoleSettings = settings;
            window.AddComponent<AudioSource>();
            var view = window.AddComponent<WhackAMoleView>();

            // Hud adds a label with a TextChangeAnimation. The view's animation fields are read
            // back from those labels below.
            Text Hud(string name, string text)
            {
                var label = Label(window, name);
                label.text = text;
                label.gameObject.AddComponent<TextChangeAnimation>();
                return label;
            }
            view.TimerText = Hud("WhackTimer", "");
            view.MultiText = Hud("WhackMultiplier", "1");
            view.BonusText = Hud("WhackScore", "0");
            view.StrikeText = Hud("WhackStrikes", "0");
            view.TimerTextChangeAnimation = view.TimerText.GetComponent<TextChangeAnimation>();
            view.MultiTextChangeAnimation = view.MultiText.GetComponent<TextChangeAnimation>();
            view.BonusTextChangeAnimation = view.BonusText.GetComponent<TextChangeAnimation>();
            view.StrikeTextChangeAnimation = view.StrikeText.GetComponent<TextChangeAnimation>();
            // Fade gives each panel a CanvasGroup, then a UIFade whose curve rises from 0 to 1 at
            // 0.5 and back to 0, plus a caption label.
            UIFade Fade(string name, string text)
            {
                var go = Child(window, name);
                go.AddComponent<CanvasGroup>();
                var fade = go.AddComponent<UIFade>();
                fade.fadeCurve = Curve(0, 0, 0.5f, 1, 1, 0);
                Label(go, name + "Text").text = text;
                return fade;
            }
            view.ReadyImageFade = Fade("Ready", "READY");
            view.GoImageFade = Fade("Go", "GO!");
            view.ScreenShakeAnimation = window.AddComponent<ScreenShakeAnimation>();

            // The 3 x 3 holes, each a mole (ghost or alien image behind a mask, the miss cross) tapped through its button.
            view.MoleParent = Child(window, "Moles");
            // (540, 960) is half of the 1080 by 1920 layout, so the grid is centred on it.
            view.MoleParent.transform.localPosition = new Vector3(540, 960, 0);
            var alienHit = Child(window, "AlienHit").transform;
            var moleAnimation = ScriptableObject.CreateInstance<AnimationData>();
            moleAnimation.AlienIdlePositions = new[] { new Vector3(-10, 0, 0), new Vector3(10, 0, 0) };
            moleAnimation.AlienIdleMoveDuration = 0.5f;
            moleAnimation.PopupMoveDuration = 0.2f;
            // The count is RowSize times ColSize, but the positions below always assume three
            // columns.
            for (int i = 1; i <= view.RowSize * view.ColSize; i++)
            {
                var go = Child(view.MoleParent, "Mole" + i);
                // With 300-unit spacing: i=1 gives (-300, 300), i=5 gives (0, 0) and i=9 gives
                // (300, -300). A tenth hole would land at (-300, -600).
                go.transform.localPosition = new Vector3((i - 1) % 3 * 300 - 300, (i - 1) / 3 * -300 + 300, 0);
                var mole = go.AddComponent<Mole>();
                go.AddComponent<Image>();
                // The click is bound as a persistent listener to MoleClicked, named by string.
                go.AddComponent<Button>().onClick.AddPersistentListener(mole, "MoleClicked");
                go.AddComponent<Animator>().SetFloat("Speed", 1);
                var mask = Child(go, "MoleMask");
                mask.AddComponent<Image>();
                mole.MoleMask = mask.AddComponent<Mask>();
                var popup = Child(mask, "MolePopup");
                mole.PopupAnimation = popup.AddComponent<PopupAnimation>();
                popup.transform.localPosition = new Vector3(0, -150, 0); // down: below the hole's mask, out of sight
                // The pop-up moves from -150 to the mask's centre.
                mole.PopupAnimation.EndPositionLocal = Vector3.zero;
                var image = Child(popup, "MoleImage");
                mole.Moleimage = image.AddComponent<Image>();
                mole.GhostIdleAnimation = image.AddComponent<GhostIdleAnimation>();
                mole.GhostHitAnimation = image.AddComponent<GhostHitAnimation>();
                mole.AlienIdleAnimation = image.AddComponent<AlienIdleAnimation>();
                mole.AlienHitAnimation = image.AddComponent<AlienHitAnimation>();
                mole.Ximage = Comp<Image>(go, "MoleX");
                mole.Ximage.gameObject.AddComponent<ScaleUpDownAnimation>();
                // Every mole shares the one AlienHit transform as its hit parent.
                mole.AlienHitParent = alienHit;
            }
            // The moles' own animation data (the alien's idle path).
            foreach (var a in view.MoleParent.GetComponentsInChildren<AnimationBase>(true)) a.data = moleAnimation;

            var start = Comp<WhackAMoleStartPanelView>(window, "WhackAMoleStartPanel");
            start.gameObject.AddComponent<CanvasGroup>();
            // A blank raycast target over the whole window (the mediator puts the panel at the window's origin),
            // above the moles and below the end panel: the panel's CanvasGroup decides whether taps reach the moles.
            var blocker = (RectTransform)start.transform;
            // A zero pivot makes the rect extend right and up from its position. It is sized from
            // Screen.width and Screen.height as read when this code runs.
            blocker.pivot = Vector2.zero;
            blocker.sizeDelta = new Vector2(Screen.width, Screen.height);
            // The Image is the raycast target the blocker relies on.
            start.gameObject.AddComponent<Image>();
            start.AudioSource = start.gameObject.AddComponent<AudioSource>();
            Label(start.gameObject, "WhackTitle").text = "WHACK ATTACK";
            start.CommonMoleText = Label(start.gameObject, "CommonMole");
            start.UncommonMoleText = Label(start.gameObject, "UncommonMole");
            start.RareMoleText = Label(start.gameObject, "RareMole");
            MiniButton(start.gameObject, "WhackStart", start, "OnStartGameClicked");
            // The start panel fills both the StartPanelView and StartPanel fields, and the end
            // panel below does the same.
            view.StartPanelView = view.StartPanel = start;

            var end = Comp<WhackAMoleEndPanelView>(window, "WhackAMoleEndPanel");
            var endGroup = end.gameObject.AddComponent<CanvasGroup>();
            // The end panel starts invisible and lets no taps through until its group is changed.
            endGroup.alpha = 0;
            endGroup.blocksRaycasts = endGroup.interactable = false;
            end.AudioSource = end.gameObject.AddComponent<AudioSource>();
            end.FinalScoreText = Label(end.gameObject, "WhackFinalScore");
            end.MiniGameRewardsView = Rewards(end.gameObject, "WhackRewards");
            // The continue button's handler name is passed as a string, spelled as the end panel
            // view declares it.
            MiniButton(end.gameObject, "WhackContinue", end, "OnCountinueClicked");
            view.EndPanelView = view.EndPanel = end;
        }
    }
}
