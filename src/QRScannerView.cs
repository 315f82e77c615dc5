using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Link these in the inspector; ScannerBox is visible while scanning and hidden once a code is
/// read.
/// </summary>
public class QRScannerView : WindowView
{
	// Link these in the inspector
	public QRCodeDecodeController QRCodeDecodeController;
	public Button CloseButton;
	public GameObject ScannerBox;
}
