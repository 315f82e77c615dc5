/*
 * Holds the inspector-assigned references for the account window: balance labels, info, empty and
 * create-account panels, transfer, store and create buttons, a lock-out object and QR scanner,
 * image and encoder fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSAccountWindowView : WindowView
{
	public int DefaultMinValue;
	public Button ModalButton;

    public Button CloseButton;
    public Text PFBalance;

    public Text GSBalance;
    public GameObject GSInfo;
    public GameObject EmptyInfo;
    public Button TransferButton;
    public Button GoToStore;

    public GameObject CreateAccountInfo;
    public Button CreateAccountButton;

    public GameObject LockOut;

    [Header("QR Stuff")]
    public Button QRScanner;
    public RawImage QRImage;
    public QRCodeEncodeController QRCodeEncodeController;
}
