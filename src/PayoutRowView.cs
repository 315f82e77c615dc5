/*
 * Builds the visuals for one payout row: three symbol images, an optional "ANY COMBO" badge, and
 * an amount text placed under a separate container. GeneratePayouts reads the payout and symbol
 * data from the settings and reuses up to three existing child images, creating any that are
 * missing. It then maps each symbol's sprite path through the theme's sprite map. The tint and the
 * current font colour are stored, so ApplyTint and SetHighlight can later recolour every part by
 * multiplying its base colour by the tint.
 */
using Obvelor;
using Core;
using System.Collections.Generic;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using ValraRia.Attributes;
using ValraRia.Utilities;

public class PayoutRowView : View
{
	public Font font;

	public int PayoutID;
	public Text payoutText;

	[System.NonSerialized]
	public RectTransform SymbolsTransform;
	[System.NonSerialized]
	public RectTransform AmountsTransform;
	public List<Image> SymImages = new List<Image>(3);

	private Text anyText;
	private Image anyImage;
	/// <summary>
	/// Base colour for the badge text; it is always multiplied by the current tint before use.
	/// </summary>
	private readonly Color32 anyFontColor = new Color32(255, 231, 197, 255);

	[ReadOnly, SerializeField]
	private PayoutRowData payoutRowData;
	/// <summary>
	/// White tint leaves colours unchanged until ApplyTint sets another.
	/// </summary>
	private Color tint = Color.white;

	public Color FontColor_Current
	{
		get;
		private set;
	}

	public void GeneratePayouts(CoreSlotsSettings settings, IUtilityService utilityService, SlotGameTheme Theme, PayoutRowData rowData)
	{
		Sprite filler = null;
		var go = gameObject;
		var payoutInfo = settings.PayoutInfo[rowData.PayoutID];
		// Requires at least one symbol; the value is reassigned inside the symbol loop below.
		SymbolData symbolData = settings.SymbolData[payoutInfo.Symbols[0]];

		FontColor_Current = rowData.FontColor_Normal;

		go.name = string.Format("PayoutRow{0}", rowData.PayoutID);
		payoutRowData = rowData;
		PayoutID = rowData.PayoutID;

		// Falls back to this row's own transform when the caller supplied none.
		if (!SymbolsTransform)
		{
			SymbolsTransform = (RectTransform)transform;
		}

		SymImages.Clear();

		// Delete children, reuse if settings changed while using editor
		for (int i = 0; i < SymbolsTransform.childCount; ++i)
		{
			Transform child = SymbolsTransform.GetChild(i);
			// Only the first three children are kept and reused, each with an Image obtained
			// through RequireComponent; any further children are destroyed, and deferred
			// destruction keeps the indices stable during the loop.
			if (i >= 3)
			{
				Destroy(child.gameObject);
				continue;
			}
			Image symImage = null;
			child.RequireComponent(ref symImage);
			SymImages.Add(symImage);
		}

		for (int i = 0; i < 3; i++)
		{
			// Symbols repeat to fill three slots: with symbols [A, B] the images show A, B, A, and
			// with a single symbol all three show it.
			symbolData = settings.SymbolData[payoutInfo.Symbols[i % payoutInfo.Symbols.Length]];
			Image symImage;

			// Images are created here only when fewer than three usable children existed, and each
			// is named after its slot index.
			while (i >= SymImages.Count)
			{
				string name = string.Format("Symbol[{0}]", SymImages.Count);
				var symGo = new GameObject(name, typeof(RectTransform));
				symGo.transform.SetParent(SymbolsTransform, false);
				symGo.transform.localScale = Vector3.one;
				symGo.transform.localPosition = Vector3.zero;
				SymImages.Add(symGo.AddComponent<Image>());
			}

			symImage = SymImages[i];

			filler = null;
			// On a miss TryGetValue leaves filler null, which clears the image's sprite.
			if (!Theme.spriteMap.TryGetValue(symbolData.SpritePath, out filler))
			{
			}
			symImage.sprite = filler;
			symImage.preserveAspect = true;
		}

		//if there are more payout symbols to show, add an allwildcard image and text
		if (payoutInfo.Symbols.Length > 1)
		{
			// Create image for background
			GameObject anyBGGO = new GameObject("AnySpriteBackground", typeof(RectTransform));
			var imageRT = anyBGGO.GetComponent<RectTransform>();
			imageRT.SetParent(this.transform, false);
			imageRT.anchorMin = imageRT.anchorMin = new Vector2(0.5f, 0.5f);
			imageRT.localScale = Vector3.one;
			imageRT.anchoredPosition3D = new Vector3(0, 0, 0);

			filler = null;
			Theme.spriteMap.TryGetValue(settings.SpriteNameForAny, out filler);

			anyImage = anyBGGO.AddComponent<Image>();
			anyImage.sprite = filler;
			anyImage.preserveAspect = true; 
			// The badge image is hidden when the theme has no sprite for SpriteNameForAny.
			anyImage.enabled = filler != null;

			// Ignoring layout lets the badge sit over the symbols without taking a slot in the
			// parent's layout.
			anyBGGO.AddComponent<LayoutElement>().ignoreLayout = true;

			// Create Text
			GameObject anyTextGO = new GameObject("AnyTextBackground", typeof(RectTransform), typeof(Text));
			var textRT = anyTextGO.GetComponent<RectTransform>();

			textRT.SetParent(anyBGGO.transform, false);
			// Keeps the current width and fixes the text height at 30.
			textRT.sizeDelta = new Vector2(textRT.sizeDelta.x, 30f);
			textRT.anchorMin = imageRT.anchorMin = new Vector2(0.5f, 0.5f);
			textRT.localScale = Vector3.one;
			textRT.anchoredPosition3D = new Vector3(0, 0, 0);

			anyText = anyTextGO.GetComponent<Text>();
			anyText.text = "ANY COMBO";
			anyText.font = font;
			anyText.alignment = TextAnchor.MiddleCenter;
			anyText.resizeTextForBestFit = true;
			anyText.color = anyFontColor * tint;

			// Re-zeroes both positions after a short delay through the utility service, once the
			// current setup pass is over.
			utilityService.WaitForSeconds(0.0001f).Then(() => {
				imageRT.anchoredPosition3D = Vector3.zero;
				textRT.anchoredPosition3D = Vector3.zero;
			});
		}

		// With no amounts container no amount text is created, and any existing payoutText is left
		// untouched.
		if (this.AmountsTransform == null)
			return;

		// Remove the payout text made by an earlier call
		if (payoutText && payoutText.transform.parent == AmountsTransform)
		{
			Destroy(payoutText.gameObject);
			payoutText = null;
		}

		// Create payout text
		GameObject amountRoot = new GameObject(string.Format("Amount_Group{0}_Payout{1}",rowData.PayoutGroupID ,rowData.PayoutID), typeof(RectTransform));
		amountRoot.transform.SetParent(AmountsTransform, false);
		amountRoot.transform.SetAsFirstSibling();
		// Fills payoutText with the Text component on the new amount object.
		amountRoot.RequireComponent(ref this.payoutText);
		if (payoutInfo.PayoutType == PayoutType.Strict)
		{
			// Shows the first reward tier without any bet scaling;
			// PayoutGroupView.UpdatePayoutText later replaces it with the multiplied value.
			payoutText.text = payoutInfo.RewardBasedOnNumMathes[0].ToString();
			payoutText.fontSize = 35;
		}
		else
		{
			payoutText.text = "MINI GAME!";
			payoutText.fontSize = 23;
			payoutText.lineSpacing = .75f;
		}
		payoutText.resizeTextForBestFit = false;
		payoutText.font = rowData.AmountFont;
		payoutText.alignment = TextAnchor.MiddleCenter;
		payoutText.horizontalOverflow = HorizontalWrapMode.Overflow;
		payoutText.verticalOverflow = VerticalWrapMode.Overflow;
		amountRoot.transform.localScale = Vector3.one;
		// Colour multiplication is per component: a white font with tint (1, 0.5, 0.5, 1) comes
		// out as (1, 0.5, 0.5, 1).
		payoutText.color = FontColor_Current * tint;
		var layoutElement = amountRoot.AddComponent<LayoutElement>();
		layoutElement.flexibleHeight = 1;
		layoutElement.preferredHeight = 30;
	}

	/// <summary>
	/// The tint is stored, so a later GeneratePayouts or SetHighlight applies it as well.
	/// </summary>
	public void ApplyTint(Color tint)
	{
		this.tint = tint;
		for(int i = 0; i < SymImages.Count; ++i)
		{
			var si = SymImages[i];
			if(si) { 
				si.color = tint;
			}
		}
		if (anyImage)
		{
			anyImage.color = tint;
		}
		if (anyText)
		{
			anyText.color = anyFontColor * tint;
		}
		if (payoutText)
		{
			payoutText.color = FontColor_Current * tint;
		}
	}

	public void SetHighlight(bool highlight)
	{
		// Switches between the two colours from the last row data while keeping the stored tint.
		FontColor_Current = highlight ? payoutRowData.FontColor_Highlighted : payoutRowData.FontColor_Normal;
		if (payoutText)
		{
			payoutText.color = FontColor_Current * tint;
		}
	}
}
