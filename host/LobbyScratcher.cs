// The Lobby scene's Daily Scratcher: the open button on the main menu, and the scratcher panel (board of nine tiles,
// focus panel with the Painter, cooldown timer, retry purchase and close buttons), opened as the scene wired it.
using DailyScratcher.API;
using DailyScratcher.Services;
using DailyScratcher.Views;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Context;

namespace Host
{
    public static partial class Scenes
    {
        static partial void LobbyScratcher(GameObject root, InspectorContextPlugin inspector)
        {
            var service = root.GetComponentInChildren<DailyScratcherService>(true);

            // The panel sits over the lobby and starts hidden; its views join the context when it is first shown.
            var panel = Child(root, "DailyScratcher");
            panel.transform.position = new Vector3(540, 960, 0);
            ((RectTransform)panel.transform).sizeDelta = new Vector2(1080, 1920);
            Child(panel, "ScratcherTitle").AddComponent<Text>().text = "Daily Scratcher";

            var board = Child(panel, "Board").AddComponent<ScratcherBoardView>();
            board.transform.position = new Vector3(540, 700, 0);
            ((RectTransform)board.transform).sizeDelta = new Vector2(600, 600);
            board.boardCanvasGroup = board.gameObject.AddComponent<CanvasGroup>();
            board.CoverSprite = Sprite.Create(new Texture2D(256, 256), new Rect(0, 0, 256, 256), new Vector2(0.5f, 0.5f));
            board.CoverSprite.name = "Cover";
            for (int i = 0; i < 9; i++)
            {
                // Each tile sits in a slot of its own: the slot is where it flies back to from the focus panel.
                var slot = Child(board.gameObject, "Slot" + (i + 1));
                slot.transform.position = new Vector3(340 + 200 * (i % 3), 900 - 200 * (i / 3), 0);
                ((RectTransform)slot.transform).sizeDelta = new Vector2(180, 180);
                var tile = Child(slot, "Tile" + (i + 1)).AddComponent<ScratcherElement>();
                tile.rectTransform = (RectTransform)tile.transform;
                tile.rectTransform.anchorMin = Vector2.zero;
                tile.rectTransform.anchorMax = Vector2.one;
                tile.rectTransform.sizeDelta = Vector2.zero;
                tile.button = tile.gameObject.AddComponent<Button>();
                tile.awardImage = Stretched(tile.gameObject, "Award").AddComponent<Image>();
                tile.awardText = Stretched(tile.gameObject, "Prize").AddComponent<TextMeshProUGUI>();
                tile.coverImage = Stretched(tile.gameObject, "Cover").AddComponent<Image>();
            }
            board.WinnerTransform = Child(board.gameObject, "Winner").AddComponent<CanvasGroup>();

            var timer = Child(panel, "DailyTimer").AddComponent<ScratcherDailyTimerView>();
            timer.timer = timer.gameObject.AddComponent<TimerToTextRenderer>();
            timer.timer.textMesh = Child(timer.gameObject, "TimeLeft").AddComponent<TextMeshProUGUI>();

            var retry = Child(panel, "RetryButton").AddComponent<ScratcherPurchaseButtonView>();
            retry.purchaseButton = retry.gameObject.AddComponent<Button>();
            retry.purchaseButton.onClick.AddPersistentListener(service, "RetryGame");

            var close = Child(panel, "CloseScratcher").AddComponent<Button>();
            close.onClick.AddPersistentListener(service, "Close");
            close.onClick.AddPersistentListener(panel, "SetActive", false);
            board.CloseGameButtons = new System.Collections.Generic.List<Button> { close };

            // The focus panel covers the board (a later sibling); its backdrop takes taps only while a tile is in focus.
            var focus = Child(panel, "ScratchFocus").AddComponent<ScratchFocusPanelView>();
            ((RectTransform)focus.transform).sizeDelta = new Vector2(1080, 1920);
            focus.ScratchFocusCanvasGroup = focus.gameObject.AddComponent<CanvasGroup>();
            focus.ScratchFocusCanvasGroup.blocksRaycasts = focus.ScratchFocusCanvasGroup.interactable = false;
            focus.backdrop = focus.gameObject.AddComponent<Image>();
            focus.backdrop.color = Color.clear;
            focus.TargetFocusTransform = (RectTransform)Child(focus.gameObject, "FocusTarget").transform;
            focus.TargetFocusTransform.position = new Vector3(540, 1400, 0);
            focus.TargetFocusTransform.sizeDelta = new Vector2(400, 400);
            var painter = focus.gameObject.AddComponent<Painter>();
            painter.paintingShader = new Shader();
            painter.brushMaterial = new Material(new Shader());
            Set(painter, "brushTexture", new Texture2D(128, 128));
            focus.painter = painter;
            panel.SetActive(false);

            // The main menu's button opens it: shows the panel, then DailyScratcherService.Open.
            var menu = root.GetComponentInChildren<MainMenuView>(true);
            var open = Child(menu ? menu.InnerContent : root, "DailyScratcherButton").AddComponent<Button>();
            open.onClick.AddPersistentListener(panel, "SetActive", true);
            open.onClick.AddPersistentListener(service, "Open");
        }

        static GameObject Stretched(GameObject parent, string name)
        {
            var go = Child(parent, name);
            var rt = (RectTransform)go.transform;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            return go;
        }
    }
}
