// The start: plays Unity's part (the player loop, the scenes' content, input) and nothing more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int seed = 1;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            Start(seed);
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Execute(line, Console.Out)) break;
            // Quitting: as Unity does on exit, every object is disabled and destroyed (assets save their state).
            PlayerLoop.Reset();
        }

        /// <summary>A fresh world: registers the scene builders and loads the first scene.</summary>
        public static void Start(int seed = 1)
        {
            PlayerLoop.Reset();
            // The tournament game server's stand-in starts with the host, on a free port that Matchmake answers.
            GameServer.TournamentServer.Start(0);
            PlayFab.PlayFabBackEnd.TournamentPort = GameServer.TournamentServer.Port;
            UnityEngine.Random.InitState(seed);
            Scenes.Register();
            SceneManager.LoadScene("Intro");
            PlayerLoop.Step();
        }

        /// <summary>Runs one typed command; false on quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            float F(int i) => float.Parse(words[i], System.Globalization.CultureInfo.InvariantCulture);
            // A known command with a missing or malformed argument is answered, as an unknown one is, and reading goes on.
            try
            {
                switch (words[0])
                {
                    case "quit": return false;
                    case "look": Look(output); return true;
                    case "wait": PlayerLoop.Run(F(1)); return true;
                    case "click":
                        var target = Find(string.Join(" ", words.Skip(1)));
                        if (target == null || !EventSystem.Click(target)) output.WriteLine("cannot click " + string.Join(" ", words.Skip(1)));
                        break;
                    case "type":
                        var field = Find(words[1]);
                        if (field == null || !EventSystem.Type(field, string.Join(" ", words.Skip(2)))) output.WriteLine("cannot type into " + words[1]);
                        break;
                    case "key": Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                    case "touch": EventSystem.Touch(new Vector2(F(1), F(2))); break;
                    case "drag":
                        Vector2 from = new Vector2(F(1), F(2)), to = new Vector2(F(3), F(4));
                        EventSystem.PointerDown(from);
                        for (int i = 1; i <= 10; i++) { PlayerLoop.Step(); EventSystem.PointerMove(Vector2.Lerp(from, to, i / 10f)); }
                        EventSystem.PointerUp();
                        break;
                    case "push": Firebase.Messaging.FirebaseMessaging.Deliver(words.Length > 1 ? words[1] : "", string.Join(" ", words.Skip(2))); break;
                    default: output.WriteLine("unknown command " + words[0]); return true;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                output.WriteLine("cannot read " + line.Trim() + ": " + e.Message);
                return true;
            }
            PlayerLoop.Step();
            return true;
        }

        static IEnumerable<GameObject> All()
        {
            var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt).ToList();
            // The root context lives on in the DontDestroyOnLoad scene, which SceneManager does not list.
            foreach (var view in UnityEngine.Object.FindObjectsOfType<Zalvelix.Seed.Context.SeedContextView>())
                if (!scenes.Contains(view.gameObject.scene)) scenes.Add(view.gameObject.scene);
            foreach (var scene in scenes)
                foreach (var root in scene.GetRootGameObjects())
                    foreach (var t in root.GetComponentsInChildren<Transform>(true)) yield return t.gameObject;
        }

        static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

        /// <summary>An active GameObject by name or by path ("Parent/Child").</summary>
        public static GameObject Find(string name)
        {
            var found = All().Where(g => g.name == name || PathOf(g.transform).EndsWith("/" + name) || PathOf(g.transform) == name).ToList();
            return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
        }

        /// <summary>The renderer's stand-in: scenes, contexts, the showing windows and their texts and buttons.</summary>
        public static void Look(TextWriter output)
        {
            for (int i = 0; i < SceneManager.sceneCount; i++)
                output.WriteLine("scene " + SceneManager.GetSceneAt(i).name);
            foreach (var view in All().SelectMany(g => g.GetComponents<Zalvelix.Seed.Context.SeedContextView>()))
                output.WriteLine("context " + PathOf(view.transform) + ": " + (view.OnContextReady.CurState == RSG.PromiseState.Resolved ? "ready" : "starting")
                    + "; launched " + string.Join(", ", view.Launched.Select(p => p.GetType().Name)));
            foreach (var go in All().Where(g => g.activeInHierarchy && !Invisible(g.transform)))
            {
                var window = go.GetComponents<Component>().FirstOrDefault(c => IsWindow(c.GetType()));
                if (window != null && !(bool)window.GetType().GetProperty("IsShowing").GetValue(window)) continue;
                if (window != null) output.WriteLine("window " + go.name);
                bool covered = Covered(go.transform);
                if (!covered && go.GetComponent<Text>() is Text text && text.enabled && text.text.Length > 0) output.WriteLine("  text " + go.name + ": " + text.text);
                if (!covered && go.GetComponent<TMPro.TMP_Text>() is TMPro.TMP_Text tmp && tmp.enabled && tmp.text.Length > 0) output.WriteLine("  text " + go.name + ": " + tmp.text);
                // A shown text's colour, where it is not the default white (a theme's, a state's).
                if (!covered && go.GetComponent<Graphic>() is Graphic shown && shown.enabled && (shown is Text t ? t.text : shown is TMPro.TMP_Text m ? m.text : "").Length > 0 && shown.color != Color.white)
                    output.WriteLine("  colour " + go.name + ": #" + string.Concat(new[] { shown.color.r, shown.color.g, shown.color.b }.Select(c => ((int)Math.Round(c * 255)).ToString("X2"))));
                if (go.GetComponent<RawImage>() is RawImage raw && raw.texture != null) output.WriteLine("  image " + go.name + ": " + raw.texture.width + "x" + raw.texture.height);
                if (!covered && go.GetComponentInParent<CanvasGroup>() && VisibleSprite(go) is Sprite sprite) // on a game window or panel
                {
                    var at = ScreenPoint(go.transform);
                    output.WriteLine("  sprite " + go.name + ": " + sprite.name + " at " + Mathf.RoundToInt(at.x) + "," + Mathf.RoundToInt(at.y));
                }
                if (go.GetComponent<Selectable>() is Selectable s)
                    output.WriteLine("  " + s.GetType().Name.ToLowerInvariant() + " " + go.name + (s.IsInteractable() ? "" : " (disabled)")
                        + (s is Toggle toggle ? (toggle.isOn ? " [on]" : " [off]") : "") + (s is InputField input ? " [" + input.text + "]" : ""));
            }
        }

        // A CanvasGroup faded out to nothing, or a disabled Canvas, hides what is under it.
        static bool Invisible(Transform t) => t != null && (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha <= 0
            || t.GetComponent<Canvas>() is Canvas c && !c.enabled || Invisible(t.parent));

        // The sprite an image or sprite renderer shows: enabled, not faded out, not outside a mask it sits in.
        static Sprite VisibleSprite(GameObject go) =>
            go.GetComponent<Image>() is Image i && i.enabled && i.color.a > 0 && i.crossFadeAlpha > 0 && !Clipped(go.transform) ? i.sprite
            : go.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.enabled && r.color.a > 0 ? r.sprite : null;

        static bool Clipped(Transform t)
        {
            for (var p = t.parent; p != null; p = p.parent)
                if (p.GetComponent<Mask>() is Mask mask && mask.enabled && !Contains(p, t.position)) return true;
            return false;
        }

        // A later sibling that fills its parent with a sprite hides it (a scratch tile's cover over its prize).
        static bool Covered(Transform t)
        {
            if (t.parent == null) return false;
            int i = 0;
            while (t.parent.GetChild(i) != t) i++;
            while (++i < t.parent.childCount)
                if (t.parent.GetChild(i) is Transform c && c.gameObject.activeSelf && VisibleSprite(c.gameObject) != null
                    && c is RectTransform r && r.anchorMin == Vector2.zero && r.anchorMax == Vector2.one && r.sizeDelta.x >= 0 && r.sizeDelta.y >= 0) return true;
            return false;
        }

        static bool Contains(Transform t, Vector3 point) => t is RectTransform r && r.rect.Contains((Vector2)r.InverseTransformPoint(point));

        // Where a player sees it: through its canvas's camera, else screen = world (overlay canvases, the Ninja camera).
        static Vector2 ScreenPoint(Transform t)
        {
            var canvas = t.GetComponentInParent<Canvas>();
            var cam = canvas && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
            if (cam == null) return t.position;
            var v = t.position - cam.transform.position;
            float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
            return new Vector2((v.x / w + 1) * Screen.width / 2, (v.y / h + 1) * Screen.height / 2);
        }

        static bool IsWindow(Type t) => t != null && (t.Name == "WindowView" || IsWindow(t.BaseType));
    }
}
