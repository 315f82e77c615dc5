/*
 * Holds the UI references for one store entry: title, icon, body, footer, flag and credits
 * display, a purchase button, an IAP button and its product id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StoreData : MonoBehaviour
{
    public Text Title;
    public Image TitleIcon;
    public Text Body;
    public Text Footer;
    public Button PurchaseButton;
    public IAPButton IAPButton;
    public string IAPId;

    public GameObject FlagParent;

    public Text FlagText;
    public Image FlagImage;
	public Text CreditsText;
}
