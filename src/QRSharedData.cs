using UnityEngine;

/// <summary>
/// Injected shared holder; the scanner mediator writes QRAcctString after a successful scan.
/// </summary>
[System.Serializable]
public class QRSharedData
{
	public string QRScanString;		// Facebook Friend ID
	public string QRAcctString;		// Firebase Acc ID
	public Texture QRTexture;
	public string CCSalt;
	private Texture CCID;
}
