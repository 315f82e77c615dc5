/*
 * Holds inspector references for the store panel's containers, item prefab, layout group and
 * buttons; the store plugin pairs it with StorePanelMediator, which has no members.
 */
using UnityEngine;
using UnityEngine.UI;

using Zalvelix.AudioServices;
using strange.extensions.mediation.impl;

[System.Obsolete("This is no longer in use anymore")]
public class StorePanelView : View
{
	public GameObject StorePanel;
	public GameObject StoreItemContainer;
	public GameObject StoreItemPrefab;
	public Button BackgroundButton;
	public Button ClosePanelButton;
	public Button ShowStoreButton;
	public HorizontalLayoutGroup HorizontalLayoutGroupContent;
	public Button ForCreditsButton;
}
