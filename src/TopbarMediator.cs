/*
 * Runs the top bar. The store and settings buttons request their windows through ShowWindowSignal,
 * the exit button quits, and the bank balance text mirrors the cached CD currency. The balance is
 * filled once in OnRegister and again on every VirtualCurrencyChanged dispatch, such as after an
 * ad reward. OnRemove detaches the same listeners.
 */
using strange.extensions.injector.api;
using UnityEngine;

public class TopbarMediator : WindowMediator {

	[Inject] public TopbarView View { get; set; }
	[Inject] public ShowWindowSignal ShowWindowSignal { get; set; }
	[Inject] public PlayFabDataStore PlayFabDataStore { get; set; }
	[Inject] public VirtualCurrencyChangedSignal VirtualCurrencyChangedSignal { get; set; }
	
	public override void OnRegister()
	{
		View.StoreButton.onClick.AddListener(StoreButtonOnClick);
        View.SettingsButton.onClick.AddListener(SettingsButtonOnClick);
		VirtualCurrencyChangedSignal.AddListener(OnVirtualCurrencyChanged);
		View.ExitButton.onClick.AddListener(ExitButtonOnClick);
		// This fills the balance immediately instead of waiting for the first change signal.
		OnVirtualCurrencyChanged();
		base.OnRegister();
	}

	public override void OnRemove()
	{
		View.StoreButton.onClick.RemoveListener(StoreButtonOnClick);
		View.SettingsButton.onClick.RemoveListener(SettingsButtonOnClick);
		VirtualCurrencyChangedSignal.RemoveListener(OnVirtualCurrencyChanged);
		View.ExitButton.onClick.RemoveListener(ExitButtonOnClick);
		base.OnRemove();
	}

	private void StoreButtonOnClick()
    {
        ShowWindowSignal.Dispatch("StoreWindow");
    }

	private void SettingsButtonOnClick()
	{
		ShowWindowSignal.Dispatch("SettingsWindow");
	}

	private void OnVirtualCurrencyChanged()
	{
		// With no store or no currency table yet, the text keeps its current value. A missing CD
		// key shows "-".
		if(PlayFabDataStore == null || PlayFabDataStore.VirtualCurrency == null)
		{
			return;
		}
		if (PlayFabDataStore.VirtualCurrency.ContainsKey("CD"))
        {
			// N0 adds group separators and no decimals, so 12345 shows as "12,345" under en-US.
			View.BankBalance.text = PlayFabDataStore.VirtualCurrency["CD"].ToString("N0");
        }
        else
        {
            View.BankBalance.text = "-";
        }
    }

	private void ExitButtonOnClick()
	{
		Application.Quit();
    }
}
