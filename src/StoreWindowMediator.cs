/*
 * Builds and runs the store window. When the panel holds fewer children than there are IAP
 * products, OnShow fills it with one rewarded-ad button followed by a purchase button for each
 * store-tagged catalog item, sorted by price. Purchase clicks go to the IAP service. The ad button
 * plays a rewarded video and asks a cloud script to grant coins, and a coroutine then counts down
 * until the next ad is allowed. OnRemove destroys the built children and stops that coroutine, so
 * the next OnShow rebuilds from the current catalog.
 */
using Zalvelix.Extensions;
using Zalvelix.Seed.UI;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using strange.extensions.injector.api;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityIAPPlugin;

public class StoreWindowMediator : LobbyWindowMediator {

	[Inject] public StoreWindowView View { get; set; }
	[Inject] public HideWindowSignal HideWindowSignal { get; set; }
	[Inject] public UnityIAPService UnityIAPService { get; set; }
	[Inject] public UnityIAPSettingsModel UnityIAPSettingsModel { get; set; }
	[Inject] public PlayFabDataStore PlayFabDataStore { get; set; }
	[Inject] public AccountService AccountService { get; set; }
	[Inject] public UserVirtualGoodGrantedSignal UserVirtualGoodGrantedSignal { get; set; }
	[Inject] public VirtualCurrencyChangedSignal VirtualCurrencyChangedSignal { get; set; }
	[Inject] public PopUpMessageSignal PopUpMessageSignal { get; set; }

	public override void OnRegister()
	{
		View.CloseButton.onClick.AddListener(Close);
		View.ModalButton.onClick.AddListener(Close);
		// Lockout starts hidden, and OnRemove hides it again.
		View.Lockout.SetActive(false);
		base.OnRegister();
	}

	public override void OnRemove()
	{
		View.Lockout.SetActive(false);
		View.CloseButton.onClick.RemoveListener(Close);
		View.ModalButton.onClick.RemoveListener(Close);
		// UnityAdData is set only once OnShow has built the ad button.
		if (View.UnityAdData != null)
		{
			View.UnityAdData.PurchaseButton.onClick.RemoveListener(UnityAdsButtonOnClick);
		}
		// With at least one product, emptying the panel makes the next OnShow see too few children
		// and rebuild.
		foreach (Transform child in View.StorePanel)
		{
			Destroy(child.gameObject);
		}
		if(_buttonLoop != null)
		{
			StopCoroutine(_buttonLoop);
			_buttonLoop = null;
		}
		base.OnRemove();
	}

	/// <summary>
	/// Sprite cache keyed by resource path. A failed Resources.Load is stored as null too, so a
	/// missing sprite is looked up once and then skipped by the truthiness checks below.
	/// </summary>
	private Dictionary<string, Sprite> _icons = new Dictionary<string, Sprite>();
	public override void OnShow()
	{
		// The panel is rebuilt only when it is short. A build adds one ad button plus one child
		// per store-tagged product. With 5 products all tagged it holds 6, so later shows reuse
		// it. If 2 are untagged it holds 4, which is below 5, so every show rebuilds.
		if(View.StorePanel.childCount < UnityIAPSettingsModel.Products.Count)
		{
			foreach (Transform child in View.StorePanel)
			{
				// Old buttons lose their IAP and click listeners before being destroyed. Children
				// without StoreData are destroyed as they are.
				var data = child.GetComponent<StoreData>();
				if(data != null && data.IAPButton != null)
				{
					data.IAPButton.onPurchaseComplete.RemoveAllListeners();
					data.IAPButton.onPurchaseFailed.RemoveAllListeners();
					data.PurchaseButton.onClick.RemoveAllListeners();
				}
				Destroy(child.gameObject);
			}
			// Sort the products by price.
			var itemCatalog = PlayFabDataStore.Catalog["Boosts"];
			// Ties in RM price are broken by display name. Every product id needs a Boosts catalog
			// entry with an RM price, since both are indexed directly.
			var sortedItems = UnityIAPSettingsModel.Products.OrderBy(x => itemCatalog[x.ProductId].VirtualCurrencyPrices["RM"])
				.ThenBy(x => itemCatalog[x.ProductId].DisplayName).ToList();
			// Create the button to go and watch a video ad instead.
			var advertButtonGo = (GameObject)Instantiate(View.AddButtonElement, Vector3.zero, Quaternion.identity, View.StorePanel);
			// The ad button is created before any item, so it becomes the panel's first child. Its
			// local scale is forced back to 1.
			advertButtonGo.transform.localScale = Vector3.one;
			var data2 = advertButtonGo.GetComponent<StoreData>();
			// It is kept on the view so the click handler, the countdown coroutine and OnRemove
			// can all reach it.
			View.UnityAdData = data2;
			data2.PurchaseButton.onClick.AddListener(UnityAdsButtonOnClick);
			// The prefab's credits text serves as a format template. For example, "{0} Coins" with
			// coinAmountForAds "50" becomes "50 Coins".
			data2.CreditsText.text = string.Format(data2.CreditsText.text, PlayFabDataStore.TitleData["coinAmountForAds"]);
			// Loop per item.
			foreach (var item in sortedItems)
			{
				// Make sure to only get items marked for the store.
				var catItem = itemCatalog[item.ProductId];
				if (!catItem.Tags.Contains("Store"))
				{
					continue;
				}
				// Deserialise the custom data as a Dictionary of strings.
				var data = catItem.CustomData.PlayfabJsonToObject<Dictionary<string, string>>();
				var spritePath = catItem.ItemImageUrl;
				// Create a button from which to purchase.
				var go = (GameObject)Instantiate(View.ItemElement, Vector3.zero, Quaternion.identity, View.StorePanel);
				go.transform.localScale = Vector3.one;
				StoreData storeData = go.GetComponent<StoreData>();
				storeData.Title.text = catItem.DisplayName;
				// Check credits text.
				var updateCredits = false;
				// CreditsText is shown only when Credits_Text exists and is non-empty. With no
				// parsed data it is hidden.
				if (data != null)
				{
					var valueIn = string.Empty;
					updateCredits = data.TryGetValue("Credits_Text", out valueIn);
					updateCredits = updateCredits && !string.IsNullOrEmpty(valueIn);
					if (updateCredits)
					{
						storeData.CreditsText.text = valueIn;
					}
				}
				storeData.CreditsText.gameObject.SetActive(updateCredits);
				// Load the icon image.
				var titleIcon = storeData.TitleIcon;
				// Icon and scale handling runs only if the element has a TitleIcon. An empty
				// ItemImageUrl hides the icon's parent object.
				if(titleIcon)
				{
					if (!string.IsNullOrEmpty(spritePath))
					{
						if (!_icons.ContainsKey(spritePath))
						{
							_icons.Add(spritePath, Resources.Load<Sprite>(spritePath));
						}
						if (_icons[spritePath])
						{
							titleIcon.sprite = _icons[spritePath];
						}
					}
					else
					{
						titleIcon.transform.parent.gameObject.SetActive(false);
					}
					// Get an icon scale value if one is set.
					var titleScale = Vector3.one;
					if (data != null)
					{
						var valueIn = string.Empty;
						if(data.TryGetValue("local_Scale", out valueIn))
						{
							// local_Scale is parsed as a JSON number and applied to x and y only,
							// so "1.5" gives (1.5, 1.5, 1). Without it the icon is reset to unit
							// scale.
							titleScale = Vector3.one * (float)valueIn.PlayfabJsonValueToObject<double>();
							titleScale.z = 1.0f;
						}
					}
					titleIcon.transform.localScale = titleScale;
				}
				// Update the button with product details.
				var dict = catItem.VirtualCurrencyPrices;
				if (dict != null)
				{
					var uintPrice = 0u;
					// Only items with an RM price get a price label and a purchase handler. For
					// example, 199 becomes 1.99, and "C2" formats it with the current culture's
					// currency symbol, such as "$1.99" under en-US.
					if(dict.TryGetValue("RM", out uintPrice))
					{
						// Get the price as a float.
						var price = (float)uintPrice * 0.01f;
						// Table is in cents.
						storeData.IAPId = item.ProductId;
						storeData.Footer.text = price.ToString("C2");
                        // The handler looks up the product by IAPId at click time and ignores the
                        // click if the settings model no longer lists it.
                        storeData.PurchaseButton.onClick.AddListener(() => {
                            UnityIAPProduct product = UnityIAPSettingsModel.Products.Find(x => x.ProductId == storeData.IAPId);
                            if (product != null)
                            {
                                UnityIAPService.BuyProduct(product);
                            }
                        });
					}
				}
				// Show flag icons if required.
				var flag = false;
				if (data != null)
				{
					var valueIn = string.Empty;
					// A non-empty Flag_Icon loads and shows its sprite through the same cache as
					// the title icons. An empty value hides FlagImage. A missing key leaves
					// FlagImage as the prefab has it.
					if (data.TryGetValue("Flag_Icon", out valueIn))
					{
						flag = flag || !string.IsNullOrEmpty(valueIn);
						if (flag)
						{
							if (!_icons.ContainsKey(valueIn))
							{
								_icons.Add(valueIn, Resources.Load<Sprite>(valueIn));
							}
							if (_icons[valueIn])
							{
								storeData.FlagImage.sprite = _icons[valueIn];
							}
						}
						else
						{
							storeData.FlagImage.gameObject.SetActive(false);
						}
					}
					valueIn = string.Empty;
					// The single | makes the Flag_Text lookup run even when flag is already true,
					// so valueIn always holds that lookup's result before the text is set.
					flag = flag | data.TryGetValue("Flag_Text", out valueIn);
					if (flag)
					{
						storeData.FlagText.text = valueIn;
					}
				}
				// Show/hide the flag element.
				storeData.FlagParent.gameObject.SetActive(flag);
			}
		}
		// Any running countdown is replaced, so at most one ButtonLoop drives the ad button at a
		// time.
		if (_buttonLoop != null)
		{
			StopCoroutine(_buttonLoop);
			_buttonLoop = null;
		}
		_buttonLoop = StartCoroutine(ButtonLoop());
		base.OnShow();
	}

	private void UnityAdsButtonOnClick()
	{
		// The button is disabled at once and shows the full wait (300 seconds gives "05:00") until
		// the ad result restarts the countdown.
		View.UnityAdData.PurchaseButton.interactable = false;

		var secondsPerAd = int.Parse(PlayFabDataStore.TitleData["timeToWaitBetweenAds"]);

		View.UnityAdData.Footer.text = string.Format("{0:D2}:{1:D2}", secondsPerAd / 60, secondsPerAd % 60);
		// HandleShowResult receives the outcome once the rewarded video finishes, is skipped or
		// fails.
		ShowOptions options = new ShowOptions
		{
			resultCallback = HandleShowResult
		};
		// Show video ad.
		Advertisement.Show("rewardedVideo", options);
	}

	/// <summary>
	/// Handle of the running countdown, stopped and replaced whenever the countdown restarts.
	/// </summary>
	private Coroutine _buttonLoop;
	private IEnumerator ButtonLoop()
	{
		// lastRewardTime is milliseconds since the Unix epoch. With no stored value it stays 0,
		// the elapsed time is then huge, and the button is enabled at once.
		var lastRewardTime = 0.0;
		if (PlayFabDataStore.UserData.ContainsKey("lastRewardTime"))
		{
			lastRewardTime = double.Parse(PlayFabDataStore.UserData["lastRewardTime"].Value);
		}
		var timeBetweenAds = int.Parse(PlayFabDataStore.TitleData["timeToWaitBetweenAds"]);
		// UTC/GMT epoch.
		System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		// Add the MS from PlayFab.
		dt = dt.AddMilliseconds(lastRewardTime);
		// How much time has passed?
		var timePassed = (System.DateTime.UtcNow - dt).TotalSeconds;
		var oldText = "Redeem";
		// Once the wait is over, the button is enabled with the Redeem label and the coroutine
		// ends without looping.
		if (timePassed >= timeBetweenAds)
		{
			View.UnityAdData.PurchaseButton.interactable = true;
			View.UnityAdData.Footer.text = oldText;
			yield break;
		}
		else
		{
			View.UnityAdData.PurchaseButton.interactable = false;
		}
		do
		{
			// Elapsed time is recomputed every frame and clamped so the remaining time never goes
			// negative. For example, a 300-second wait with 61.4 s elapsed leaves 238.6, truncated
			// to 238 and shown as "03:58".
			var ts = System.DateTime.UtcNow - dt;
			timePassed = ts.TotalSeconds;
			if(timePassed > timeBetweenAds)
			{
				timePassed = timeBetweenAds;
			}
			// Update the timer text.
			View.UnityAdData.Footer.text = string.Format("{0:D2}:{1:D2}", ((int)(timeBetweenAds - timePassed) / 60), ((int)(timeBetweenAds - timePassed) % 60));
			// Wait for the next frame.
			yield return null;
		}
		while (timePassed < timeBetweenAds);
		// Enable button.
		View.UnityAdData.PurchaseButton.interactable = true;
		View.UnityAdData.Footer.text = oldText;
		_buttonLoop = null;
	}

	private void HandleShowResult(ShowResult result)
	{
		// Only a finished video calls the grantUnityAdReward cloud script, whose function result
		// is read as a JSON object.
		if (result == ShowResult.Finished)
		{
			// Video completed - Offer a reward to the player.
			var request = new ExecuteCloudScriptRequest() { FunctionName = "grantUnityAdReward", GeneratePlayStreamEvent = true };
			PlayFabClientAPI.ExecuteCloudScript(request, (response) => 
			{
				// A script error restarts the countdown from the stored lastRewardTime, which
				// re-enables the button if the wait has already passed.
				if (response.Error != null)
				{
					if (_buttonLoop != null)
					{
						StopCoroutine(_buttonLoop);
					}
					_buttonLoop = StartCoroutine(ButtonLoop());
					return;
				}
				var data = (JsonObject)response.FunctionResult;
				// Success?
				if (data != null)
				{
					// newBalance replaces the cached CD currency, and the change signal lets
					// listeners such as the top bar refresh.
					if (data.Keys.Contains("newBalance"))
                    {
                        var newBalance = int.Parse(data["newBalance"].ToString());
						PlayFabDataStore.VirtualCurrency["CD"] = newBalance;
						VirtualCurrencyChangedSignal.Dispatch();
                    }
					// The pop-up appears for any non-null result, whether or not newBalance was
					// present, and quotes coinAmountForAds.
					PopUpMessageSignal.Dispatch(new PopUpMessage
					{
						Title = "Ad Reward!",
						Body = string.Format("You've just been given {0} Coins for watching an ad!", PlayFabDataStore.TitleData["coinAmountForAds"])
					});
					// The new reward time is stored, adding the record if it is missing, so the
					// countdown restarted below measures from it.
					if (data.Keys.Contains("lastRewardTime"))
					{
						var lastRewardTime = double.Parse(data["lastRewardTime"].ToString());
						if (!PlayFabDataStore.UserData.ContainsKey("lastRewardTime"))
						{
							PlayFabDataStore.UserData.Add("lastRewardTime", new UserDataRecord { Value = lastRewardTime.ToString() });
						}
                        PlayFabDataStore.UserData["lastRewardTime"].Value = lastRewardTime.ToString();
                    }
					if (_buttonLoop != null)
					{
						StopCoroutine(_buttonLoop);
					}
					_buttonLoop = StartCoroutine(ButtonLoop());
				}
			}, (error) => 
			{
				// Request failures are passed to PlayFabErrorHandler.
				PlayFabErrorHandler.HandlePlayFabError(error);
			});
		}
		else if (result == ShowResult.Skipped)
		{
			Debug.LogWarning("Video was skipped - Do NOT reward the player");
			// Skipped and failed videos grant nothing. Restarting the countdown restores the
			// button state that the click disabled.
			if (_buttonLoop != null)
			{
				StopCoroutine(_buttonLoop);
			}
			_buttonLoop = StartCoroutine(ButtonLoop());
		}
		else if (result == ShowResult.Failed)
		{
			Debug.LogError("Video failed to show");
			if (_buttonLoop != null)
			{
				StopCoroutine(_buttonLoop);
			}
			_buttonLoop = StartCoroutine(ButtonLoop());
		}
	}

	protected override void Close()
	{
		base.Close();
		HideWindowSignal.Dispatch("StoreWindow");
	}

}
