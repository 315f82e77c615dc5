/*
 * Inspector reference to the scratcher purchase button.
 */
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace DailyScratcher.Views
{
    public class ScratcherPurchaseButtonView : View
    {
        public Button purchaseButton;
    }
}
