/*
 * Mediates the QR scanner window. Showing the window makes the scanner box visible, resets the
 * decode controller and starts scanning; hiding or removing the window stops the controller. When
 * a scan finishes, the decoded string is stored in the shared QRSharedData, the scanner box is
 * hidden, and window signals hide "QRScanner" and show "GSAccountWindow". Closing the window also
 * dispatches the hide signal for "QRScanner".
 */
using UnityEngine;

public class QRScannerMediator : LobbyWindowMediator
{
	[Inject]
	public QRScannerView View { get; set; }

	[Inject]
	public HideWindowSignal HideWindowSignal { get; set; }

	[Inject]
	public ShowWindowSignal ShowWindowSignal { get; set; }

	[Inject]
	public QRSharedData QRSharedData { get; set; }

	public override void OnRegister()
	{
		View.CloseButton.onClick.AddListener(Close);
		View.QRCodeDecodeController.onQRScanFinished += OnQRScanFinished;
		base.OnRegister();
	}

	public override void OnRemove()
	{
		View.CloseButton.onClick.RemoveListener(Close);
		if(View.QRCodeDecodeController == null) return;
		View.QRCodeDecodeController.onQRScanFinished -= OnQRScanFinished;
		View.QRCodeDecodeController.StopWork();
		base.OnRemove();
	}

	// Recommend listening to this function on a mediator
	public override void OnShow()
	{
		StartScanner();
		base.OnShow();
	}

	// Recommend listeing to this function on a mediator
	public override void OnHide()
	{
		if(View.QRCodeDecodeController == null) return;
		View.QRCodeDecodeController.StopWork();
		base.OnHide();
	}

	protected override void Close()
	{
		base.Close();
		HideWindowSignal.Dispatch("QRScanner");
	}

	private void ResetScanner()
	{
		View.ScannerBox.SetActive(true);
		View.QRCodeDecodeController.Reset();
	}

	private void StartScanner()
	{
		// Resetting before StartWork makes the box visible again after a previous successful scan
		// hid it.
		ResetScanner();
		View.QRCodeDecodeController.StartWork();
	}

	private void OnQRScanFinished(string a_string)
	{
		Debug.Log("======= Scan Complete =======");
		Debug.Log(a_string);
		
		//Save scanned string
		QRSharedData.QRAcctString = a_string;

		View.ScannerBox.SetActive(false);
		HideWindowSignal.Dispatch("QRScanner");
		ShowWindowSignal.Dispatch("GSAccountWindow");
	}
}
