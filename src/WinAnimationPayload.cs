using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Payload for win animation
/// </summary>
public class WinAnimationPayload
{
	/// <summary>
	/// Constructor for payloads
	/// </summary>
	public WinAnimationPayload()
	{
		// Images always has six slots, matching the six symbols WinAnimation tracks.
		Images = new Image[6];
		ReelImages = new List<Image>();
		PayoutImages = new List<Image>();
	}

	/// <summary>
	/// Constructor for payloads
	/// </summary>
	/// <param name="mode">Type of win animation to play</param>
	/// <param name="images">Images that will play the effect</param>
	/// <param name="worldPosition">World Position size</param>
	public WinAnimationPayload(WinAnimationMode mode, Image[] images, Vector3 worldPosition)
	{
		Mode = mode;
		Images = new Image[6];
		WorldPosition = worldPosition;
		ReelImages = new List<Image>();
		PayoutImages = new List<Image>();
		// A null array leaves all six slots empty.
		if (images != null)
		{
			// At most six entries are copied. Extra images are dropped, and missing or destroyed
			// ones leave the slot null.
			for (int i = 0; i < 6 && i < images.Length; i++)
			{
				if (images[i])
				{
					Images[i] = images[i];
				}
			}
		}
	}

	/// <summary>
	/// Win animation mode
	/// </summary>
	public WinAnimationMode Mode { get; set; }

	/// <summary>
	/// Symbol images to apply animation to up to 6 images
	/// </summary>
	public Image[] Images { get; set; }

	/// <summary>
	/// World position to show win / coins
	/// </summary>
	public Vector3 WorldPosition { get; set; }

	/// <summary>
	/// List of images that break down the reels (used in bets)
	/// </summary>
	public List<Image> ReelImages { get; set; }

	/// <summary>
	/// List of images that break down the payouts (used in risks)
	/// </summary>
	public List<Image> PayoutImages { get; set; }
}
