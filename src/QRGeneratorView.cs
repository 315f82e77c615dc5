using UnityEngine;
using UnityEngine.UI;

public class QRGeneratorView : MonoBehaviour 
{
	public QRCodeEncodeController QRCodeEncodeController;
	public RawImage qrCodeImage; //We'll display QR Code onto it
	public string m_inputfield;

	private void Start()
	{
		// Subscribe before Encode so the finished texture is not missed.
		QRCodeEncodeController.onQREncodeFinished += EncodeComplete;
		Encode();
	}
		
	private void EncodeComplete(Texture2D tex)
	{
		if(tex != null)
		{
			//Do anything here when the Encoding is complete
			int width =  tex.width;
			int height = tex.height;
			// Height is divided by the width/height ratio; e.g. a 256x128 texture gives ratio 2
			// and a sizeDelta of (256, 64).
			float whRatio = width * 1.0f / height;
			qrCodeImage.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height / whRatio);
			qrCodeImage.texture = tex;
		}
	}
	
	public void Encode()
	{
		if(QRCodeEncodeController != null)
		{
			string sendData = m_inputfield;
			QRCodeEncodeController.Encode(sendData);       //Create QR Code
		}
	}
	
	public void ClearCode()
	{
		qrCodeImage.texture = null;
	}
}
