/*
 * Builds and drives one group of rows in a paytable. GeneratePayouts looks up the group in
 * CoreSlotsSettings, destroys the previous rows and their amount texts, and then instantiates one
 * PayoutRowView for each payout id under SymbolsRoot. Every row points at the shared AmountsRoot,
 * so its amount text is placed there. The rows' texts are kept in TextForPayoutLines, which
 * UpdatePayoutText later rewrites using the bet multiplier, so GeneratePayouts has to run first.
 * TogglePayout sets the reward flag on the group and on each row's payout info, and ApplyTint
 * recolours the background and every row.
 */
using Core;
using Zalvelix.ZalneZo.Behaviours;
using Obvelor;
using System.Collections.Generic;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.MonoBehaviours;
using ValraRia.Utilities;
using ValraRia.Attributes;

public class PayoutGroupView : View
{
	[HideInInspector]
	public CoreSlotsSettings CoreSlotsSettings;

	public Image GroupBackground;

	public Button CoverButton;

	public GameObject TouchToIncludeOn;
	public GameObject TouchToIncludeOff;
	public Font font;
	public Color NormalFontColor;
	public Color HighlightedFontColor;

	public SwitchBehaviour toggle;

	public CanvasGroup ActiveIndicationGroup;

	public GameObject SymbolsRoot, AmountsRoot;

	public GameObject PayoutRowPF;

	public Font FontForAmount;

	[ReadOnly]
	public Text[] TextForPayoutLines;

	[Inject]
	public SlotGameTheme Theme { get; set; }

	[HideInInspector]
	[Inject]
	public IUtilityService Utilites { get; set; }

	[Inject]
	public CasinoHouse CasinoHouse { get; set; }

	private PayoutGroup payoutGroup;

	private Coroutine fadeHandle;

	[ReadOnly, SerializeField]
	List<PayoutRowView> m_RowViews = new List<PayoutRowView>(4);

	public List<PayoutRowView> RowViews { get { return m_RowViews; } }

	public void SetInteractible(bool interactible)
	{
		if (ActiveIndicationGroup)
		{
			ActiveIndicationGroup.alpha = interactible ? 1 : 0;
		}
		CoverButton.interactable = interactible;
	}

	public void GeneratePayouts(int payoutGroupID)
	{
		payoutGroup = CoreSlotsSettings.PayoutGroups[payoutGroupID];
		NormalFontColor = Theme.SecondaryTextColor;
		// The highlight colour lies halfway between the theme colour and white; for example, (0.2,
		// 0.4, 0.6) becomes (0.6, 0.7, 0.8).
		HighlightedFontColor = Color.Lerp(NormalFontColor, Color.white, 0.5f);
		TextForPayoutLines = new Text[payoutGroup.PayoutIDsInGroups.Length];
		// The old rows' amount texts sit under AmountsRoot, not under the rows destroyed below.
		for (int i = 0; i < RowViews.Count; ++i)
		{
			if (RowViews[i] && RowViews[i].payoutText)
				Destroy(RowViews[i].payoutText.gameObject);
		}
		RowViews.Clear();

		// Destroying by index inside this loop works because Destroy is deferred, so childCount
		// and the indices do not shift while the loop runs.
		for (int i = 0; i < SymbolsRoot.transform.childCount; ++i)
		{
			Transform child = SymbolsRoot.transform.GetChild(i);
			if (child)
			{
				// Destroy receives the child's GameObject here, not its Transform.
				Destroy(child.gameObject);
			}
		}

		for (int i = 0; i < payoutGroup.PayoutIDsInGroups.Length; i++)
		{
			var go = Instantiate(PayoutRowPF, SymbolsRoot.transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			RowViews.Add(go.GetComponent<PayoutRowView>());

			PayoutRowData rowData = new PayoutRowData()
			{
				PayoutGroupID = payoutGroupID,
				PayoutID = payoutGroup.PayoutIDsInGroups[i],
				FontColor_Normal = NormalFontColor,
				FontColor_Highlighted = HighlightedFontColor,
				AmountFont = font
			};

			RowViews[i].SymbolsTransform = RowViews[i].GetComponent<RectTransform>();
			RowViews[i].AmountsTransform = AmountsRoot.GetComponent<RectTransform>();
			// Each new row is moved to the front, so the rows under SymbolsRoot appear in reverse
			// order, while RowViews[i] still matches PayoutIDsInGroups[i].
			RowViews[i].transform.SetAsFirstSibling();
			RowViews[i].GeneratePayouts(CoreSlotsSettings, Utilites, Theme, rowData);
			// Index i here matches PayoutIDsInGroups[i], and UpdatePayoutText relies on that
			// pairing.
			TextForPayoutLines[i] = RowViews[i].payoutText;
			RowViews[i].gameObject.SetActive(true);
		}
	}

	public void TogglePayout(bool active)
	{
		// payoutGroup stays null until GeneratePayouts has run, so before that only the per-row
		// infos and the switch are updated.
		if (payoutGroup != null)
			payoutGroup.RewardsActive = active;

		for (int i = 0; i < RowViews.Count; i++)
		{
			var id = RowViews[i].PayoutID;

			var payoutinfo = CoreSlotsSettings.PayoutInfo[id];
			payoutinfo.RewardsActive = active;
		}

		if (toggle)
		{
			// The switch shows state 1 for active and state 0 for inactive.
			toggle.Select(active ? 1 : 0);
		}
	}

	public void ApplyTint(Color tint)
	{
		// The background is tinted only when this call reports an Image; the rows are tinted
		// either way.
		if (this.GetComponent<Image>(ref GroupBackground))
		{
			GroupBackground.color = tint;
		}
		for (int i = 0; i < RowViews.Count; ++i)
		{
			var rv = RowViews[i];
			if (rv)
			{
				rv.ApplyTint(tint);
			}
		}
	}

	/// <summary>
	/// Rewrites each amount text for the current number of paylines. numPayoutLines is a 1-based
	/// index into RewardBasedOnNumMathes: with 3 lines and a bet multiplier of 2, a strict payout
	/// shows element 2 times 2, and other payout types show the mini-game label. The method returns
	/// early when no settings object is assigned.
	/// </summary>
	internal void UpdatePayoutText(int numPayoutLines, int payoutGroupID)
	{
		if (!CoreSlotsSettings)
			return;

		var group = CoreSlotsSettings.PayoutGroups[payoutGroupID];

		for(int i = group.PayoutIDsInGroups.Length - 1; i >= 0; --i)
		{
			var info = CoreSlotsSettings.PayoutInfo[group.PayoutIDsInGroups[i]];
			TextForPayoutLines[i].text = (info.PayoutType == PayoutType.Strict) ? 
			                             (info.RewardBasedOnNumMathes[numPayoutLines-1] * CasinoHouse.BetMultipler).ToString() : "MINI GAME!";
		}
	}
}
