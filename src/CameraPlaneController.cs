using UnityEngine;

using UnityEngine.UI; // RawImage,AspectRatioFitter

public class CameraPlaneController : MonoBehaviour 
{
    public RectTransform RawImageRTrans;
    public AspectRatioFitter RawImageARF;
    public RawImage RawImage;

	public void correctPlaneScale( WebCamTexture a_wct ) {
		int correctedRotationAngle = a_wct.videoRotationAngle;
		// Turns against the camera's reported angle: 90 becomes -90, or 90 when vertically
		// mirrored.
		int correctedMirroringTweak = -correctedRotationAngle;

		if (a_wct.videoVerticallyMirrored) {
			// Tweek#1: For whatever reason the image is mirrored vertically. Need to add additional 180 degree to 2D rotation transform.
			correctedMirroringTweak += 180;
		}

		RawImageRTrans.localEulerAngles = new Vector3 (0f, 0f, correctedMirroringTweak);

		// Casts before dividing so 1280x720 gives 1.777, not 1.
		float aspectRatio = ((float)a_wct.width) / ((float)a_wct.height);
		RawImageARF.aspectRatio = aspectRatio;
		// A uvRect starting at x=1 with width -1 flips the image horizontally.
		if ( a_wct.videoVerticallyMirrored) {
			// Tweek#2: We often have Texture Mirrored, which is in fact just a sign of uvRect with negative width.
			RawImage.uvRect = new Rect (1f, 0f, -1f, 1f);
		} else {
			RawImage.uvRect = new Rect (0f, 0f, 1f, 1f);
		}
	}
}
