/*
 * Drives the account window: it shows the soft-currency and Obnerex balances, switches between
 * sign-up, empty-wallet and transfer layouts, shows the account id as a QR code, and sends button
 * presses to other windows through the hide and show signals. OnRegister wires the buttons, the
 * signals and the QR encoder callback, and OnRemove undoes each one. Balance signals and OnShow
 * both end in MofifyViewForObnerexBalance, which reads the id held in QRSharedData and the
 * ObnerexID saved in PlayerPrefs.
 */
using PlayFab;
using PlayFab.ClientModels;
using strange.extensions.mediation.impl;
using UnityEngine;

public class GSAccountWindowMediator : LobbyWindowMediator
{
    [Inject]
    public GSAccountWindowView View { get; set; }

    [Inject]
    public HideWindowSignal HideWindowSignal { get; set; }
    [Inject]
    public VirtualCurrencyChangedSignal VirtualCurrencyChangedSignal { get; set; }
    [Inject]
    public ObnerexCurrencyChangedSignal ObnerexCurrencyChangedSignal { get; set; }
    [Inject]
    public PlayFabDataStore PlayFabDataStore { get; set; }
    [Inject]
    public AccountService AccountService { get; set; }
    [Inject]
    public TransferFundsCompleteSignal TransferFundsCompleteSignal { get; set; }
    [Inject]
    public ShowWindowSignal ShowWindowSignal { get; set; }

    [Inject]
    public QRSharedData QRSharedData { get; set; }

    public override void OnRegister()
    {
        View.CloseButton.onClick.AddListener(Close);
        View.ModalButton.onClick.AddListener(Close);

        VirtualCurrencyChangedSignal.AddListener(VirtualCurrencyOnChange);
        ObnerexCurrencyChangedSignal.AddListener(ObnerexCurrencyOnChange);

        TransferFundsCompleteSignal.AddListener(OnTransferFundsComplete);

        View.TransferButton.onClick.AddListener(TransferButtonOnClick);
        View.GoToStore.onClick.AddListener(GoToStoreButtonOnClick);

        View.CreateAccountButton.onClick.AddListener(CreateAccountButtonOnClick);

        View.QRScanner.onClick.AddListener(QRScannerOnClick);

        // Fill both balance labels now, so they show the stored values before any change signal
        // arrives.
        VirtualCurrencyOnChange();
        ObnerexCurrencyOnChange();

        // The encoder hands its finished texture to this handler, which shows it and keeps a copy
        // in QRSharedData.
        View.QRCodeEncodeController.onQREncodeFinished += SetQRImageTexture;

        base.OnRegister();
    }

    public override void OnRemove()
    {
        View.CloseButton.onClick.RemoveListener(Close);
        View.ModalButton.onClick.RemoveListener(Close);

        VirtualCurrencyChangedSignal.RemoveListener(VirtualCurrencyOnChange);
        ObnerexCurrencyChangedSignal.RemoveListener(ObnerexCurrencyOnChange);

        TransferFundsCompleteSignal.RemoveListener(OnTransferFundsComplete);

        View.TransferButton.onClick.RemoveListener(TransferButtonOnClick);
        View.GoToStore.onClick.RemoveListener(GoToStoreButtonOnClick);

        View.CreateAccountButton.onClick.RemoveListener(CreateAccountButtonOnClick);

        View.QRScanner.onClick.RemoveListener(QRScannerOnClick);

        View.QRCodeEncodeController.onQREncodeFinished -= SetQRImageTexture;
        // Clears the QR image on the view; because the handler caches only non-null textures, the
        // copy in QRSharedData stays as it was.
        SetQRImageTexture(null);

        base.OnRemove();
    }

    public override void OnShow()
    {
        // Lift any LockOut still active from an earlier transfer each time the window is shown.
        View.LockOut.SetActive(false);

		if (AccountService.UserLoggedIn)
		{
			// A logged-in user gets a fresh balance fetch; otherwise the id is still used for the
			// QR code when one exists. A string just scanned is kept.
			if (string.IsNullOrEmpty(QRSharedData.QRAcctString)) QRSharedData.QRAcctString = PlayFabDataStore.PlayFabId;
			AccountService.GetObnerexBalance(null);
		}
		else if (!string.IsNullOrEmpty(PlayFabDataStore.PlayFabId) && string.IsNullOrEmpty(QRSharedData.QRAcctString))
		{
			QRSharedData.QRAcctString = PlayFabDataStore.PlayFabId;
		}

		// Encoding happens inside this call, so it must come after QRAcctString is filled above
		// and before it is emptied below.
		MofifyViewForObnerexBalance();

		if (!string.IsNullOrEmpty(QRSharedData.QRAcctString))
		{
			Debug.Log("Process QR String...");
			Debug.Log(QRSharedData.QRAcctString);

			// Once emptied, a later balance signal will not re-encode it; the next OnShow refills
			// it from PlayFabId when that id is set.
			QRSharedData.QRAcctString = string.Empty;
		}

		base.OnShow();
    }

	private void SetQRImageTexture(Texture a_tex)
	{
		if(a_tex != null)//update the shared data
		{
			QRSharedData.QRTexture = a_tex;
		}

		View.QRImage.texture = a_tex;
	}
    private void Encode()
    {
        if (View.QRCodeEncodeController != null)
        {
			var textToEncode = QRSharedData.QRAcctString;
			var qrcodeError = View.QRCodeEncodeController.Encode(textToEncode);
			switch (qrcodeError) 
			{
			case -13:
				break;

			case -8:
				break;

			case -128:
				break;

			case -1:
				break;

			case 0:
				break;
			}
        }
    }

    private void QRScannerOnClick()
    {
        // Each navigation button hides this window before showing its target window.
        HideWindowSignal.Dispatch("GSAccountWindow");
        ShowWindowSignal.Dispatch("QRScanner");

    }

    private void CreateAccountButtonOnClick()
    {
        HideWindowSignal.Dispatch("GSAccountWindow");
        ShowWindowSignal.Dispatch("LoginWindow");
    }

    private void GoToStoreButtonOnClick()
    {
        HideWindowSignal.Dispatch("GSAccountWindow");
        ShowWindowSignal.Dispatch("StoreWindow");
    }

    private void OnTransferFundsComplete()
    {
        View.LockOut.SetActive(false);
    }

    private void TransferButtonOnClick()
    {
        // LockOut stays on for the length of the transfer and is turned off by
        // OnTransferFundsComplete or the next OnShow.
        View.LockOut.SetActive(true);

        // The whole stored balance is requested: a balance of 250 asks for a transfer of 250.
        AccountService.TransferFunds(PlayFabDataStore.ObnerexBalance);
    }

    protected override void Close()
    {
        // The base call stops the back-button loop and clears ActiveWindow before the hide signal
        // is sent.
        base.Close();

        HideWindowSignal.Dispatch("GSAccountWindow");
    }


    private void VirtualCurrencyOnChange()
    {
        // Returns early while the store or its currency map is missing, so the label keeps its
        // last text.
        if (PlayFabDataStore == null || PlayFabDataStore.VirtualCurrency == null)
        {
            return;
        }

        if (PlayFabDataStore.VirtualCurrency.ContainsKey("CD"))
        {
            // Formatted with group separators and no decimals, e.g. 12345 shows as "12,345" under
            // an English culture; a missing "CD" key shows "0".
            View.PFBalance.text = PlayFabDataStore.VirtualCurrency["CD"].ToString("N0");
        }
        else
        {
            View.PFBalance.text = "0";
        }
    }

    private void ObnerexCurrencyOnChange()
    {
        // This text may be replaced with "0" by the next call when no ObnerexID is stored.
        View.GSBalance.text = PlayFabDataStore.ObnerexBalance.ToString("N0");

        MofifyViewForObnerexBalance();
    }

    private void MofifyViewForObnerexBalance()
    {
        if (!string.IsNullOrEmpty(QRSharedData.QRAcctString))
            View.QRCodeEncodeController.Encode(QRSharedData.QRAcctString);

        // With no stored ObnerexID only the sign-up controls show and the balance is forced to 0,
        // whatever the store holds.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(AccountService.ObnerexIDKey)))
        {
            View.GSBalance.text = "0";
            View.GoToStore.transform.parent.gameObject.SetActive(false);
            View.EmptyInfo.SetActive(false);
            View.TransferButton.transform.parent.gameObject.SetActive(false);
            View.GSInfo.SetActive(false);

            View.CreateAccountInfo.SetActive(true);
            View.CreateAccountButton.transform.parent.gameObject.SetActive(true);
            return;
        }

        // Each branch sets all six elements, so nothing is left over from the previous layout; a
        // balance of 0 or less shows GoToStore and EmptyInfo, while a balance of 5 shows
        // TransferButton and GSInfo.
        if (PlayFabDataStore.ObnerexBalance <= 0)
        {
            View.GoToStore.transform.parent.gameObject.SetActive(true);
            View.EmptyInfo.SetActive(true);
            View.TransferButton.transform.parent.gameObject.SetActive(false);
            View.GSInfo.SetActive(false);

            View.CreateAccountInfo.SetActive(false);
            View.CreateAccountButton.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            View.GoToStore.transform.parent.gameObject.SetActive(false);
            View.EmptyInfo.SetActive(false);
            View.TransferButton.transform.parent.gameObject.SetActive(true);
            View.GSInfo.SetActive(true);

            View.CreateAccountInfo.SetActive(false);
            View.CreateAccountButton.transform.parent.gameObject.SetActive(false);
        }
    }
}
