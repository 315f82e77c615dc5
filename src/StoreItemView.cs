/*
 * Holds the item id and UI references for one store entry; StoreItemMediator reads ItemId and
 * BuyButton.
 */
using UnityEngine;
using UnityEngine.UI;

using Zalvelix.AudioServices;
using strange.extensions.mediation.impl;

[System.Obsolete("This is no longer in use anymore")]
public class StoreItemView : View
{
	// Config
	public string ItemId;

	// Components
	public Text Header;
	public Image ImageIcon;
	public Text Details;
	public Text Price;
	public Button BuyButton;
}
