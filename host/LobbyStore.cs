// The Lobby scene's store part: the coin store window with its item and ad-button prefabs, the push message
// window and the QR scanner window.
using UnityEngine;
using UnityEngine.UI;
using Zalvelix.Extensions.Context;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the store, push-message and QR scanner windows under root; the inspector
        /// parameter is not read. Root must already carry a QRCodeContext, or the next line throws
        /// on null.
        /// </summary>
        static partial void LobbyStore(GameObject root, InspectorContextPlugin inspector)
        {
            var qr = root.GetComponent<QRCodeContext>();
            // ??= creates QRSharedData only when the field is null, so an instance already
            // assigned on the context is kept.
            qr.QRSharedData ??= new QRSharedData();

            var store = LWindow<StoreWindowView>(root, "StoreWindow", false);
            var content = store.InnerContent;
            store.ModalButton = LButton(content, "StoreModal");
            store.CloseButton = LButton(content, "StoreClose");
            LText(content, "StoreTitle", "Store");
            store.StorePanel = Child(content, "StorePanel").transform;
            // This Lockout is a bare child with no text, and it is not deactivated here, unlike
            // the LockOut helper's label.
            store.Lockout = Child(content, "Lockout");
            // The prefabs are assets, not scene objects: kept under an inactive holder.
            var prefabs = Child(store.gameObject, "Prefabs");
            // Deactivating the holder leaves every prefab below it inactive in the hierarchy while
            // still referenced by the view.
            prefabs.SetActive(false);
            // The ad element's credits text is a format template with {0}. The plain store item
            // gets empty title, credits and price texts, with its button named "Buy".
            store.AddButtonElement = StoreElement(prefabs, "AdElement", "WatchAd", "Free Coins", "Watch an ad for {0} coins", "Redeem");
            store.ItemElement = StoreElement(prefabs, "StoreItem", "Buy", "", "", "");

            var push = LWindow<PushMessageView>(root, "PushMessage", false);
            push.Title = LText(push.InnerContent, "PushTitle", "");
            push.Body = LText(push.InnerContent, "PushBody", "");
            push.CloseButton = LButton(push.InnerContent, "PushClose");

            var scanner = LWindow<QRScannerView>(root, "QRScanner", false);
            LText(scanner.InnerContent, "ScanHint", "Hold a QR code in front of the camera");
            scanner.ScannerBox = Child(scanner.InnerContent, "ScannerBox");
            scanner.QRCodeDecodeController = Child(scanner.InnerContent, "Camera").AddComponent<QRCodeDecodeController>();
            scanner.CloseButton = LButton(scanner.InnerContent, "ScannerClose");
        }

        /// <summary>A store entry prefab: a button with the title, icon, credits, price and flag the StoreData names.</summary>
        static GameObject StoreElement(GameObject parent, string name, string button, string title, string credits, string footer)
        {
            // One StoreData carries every reference; its fields are filled from children created
            // under go.
            var go = Child(parent, name);
            var data = go.AddComponent<StoreData>();
            data.PurchaseButton = LButton(go, button);
            data.Title = LText(go, "Title", title);
            // The icon is nested one level below an IconFrame child.
            data.TitleIcon = Child(Child(go, "IconFrame"), "Icon").AddComponent<Image>();
            data.Body = LText(go, "Body", "");
            data.CreditsText = LText(go, "Credits", credits);
            // The footer argument becomes the text of the "Price" object, held in StoreData's
            // Footer field.
            data.Footer = LText(go, "Price", footer);
            data.FlagParent = Child(go, "Flag");
            // Flag text and flag image are both children of FlagParent, so they share its
            // visibility.
            data.FlagText = LText(data.FlagParent, "FlagText", "");
            data.FlagImage = Child(data.FlagParent, "FlagIcon").AddComponent<Image>();
            return go;
        }
    }
}
