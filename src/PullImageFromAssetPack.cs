/*
 * Puts a sprite from an asset bundle onto this object's UI Image. Once the utility service's
 * external setup completes, Loaded asks it for the asset named nameThing in assetBundleName, and
 * SetObj receives the result and writes it to the Image cached in Start.
 */
using Obvelor;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

public class PullImageFromAssetPack : View
{
    Image _attatchedImage = null;
    [Inject]
    public IUtilityService UtilityService { get; set; }

    public string assetBundleName = "minigames/roulette"; //Name of asset bundle
    public string folderForStreamingAssets = "minigames/roulette"; //Folder in asset, remove assetbundle name
    public string nameThing;
    public Vector2 textureXY; //XY of desired texture
    public Vector2 textureWidthHeight; //Width and height of desired texture
    public Vector2 pivot = new Vector2(0.5f, 0.5f);

    protected void Start() {
		_attatchedImage = GetComponent<Image>();
    }

    public override void Loaded() {
        UtilityService.ExecuteExternalSetup().Then(() => {
            UtilityService.LoadAssetFromAssetBundle(assetBundleName, nameThing, SetObj); //load from asset bundles
        });
        base.Loaded();
    }

    public void SetObj() {
    }

    public void SetObj(UnityEngine.Object obj) {
        if (obj != null)
        {
            // Exact type match, so subclasses and any other asset type leave the sprite unchanged.
            if (typeof(Texture2D) == obj.GetType())
            {
                Texture2D text = (Texture2D)obj;
                // The texture is cut to a pixel rectangle; textureXY (0,0) with size (64,64) takes
                // its bottom-left 64 by 64 pixels.
                _attatchedImage.sprite = Sprite.Create(text, new Rect(textureXY.x, textureXY.y,
                    textureWidthHeight.x, textureWidthHeight.y), pivot);
            }
            else if (typeof(Sprite) == obj.GetType())
            {
                _attatchedImage.sprite = (Sprite)obj;
            }
        }
        else {
            Debug.LogWarning(string.Format("File requested from asset bundle, but isn't found: {0} {1}", assetBundleName, nameThing), gameObject);
        }
    }

	public bool SetDataFromAttatchedImage()
	{ 
        Image image = GetComponent<Image>();        
		return SetDataFromImage(image);
	}

	public bool SetDataFromImage(Image image)
	{
        Debug.Log(gameObject);
		if(image != null && image.sprite != null)
		{
            // True only with an image, its sprite and a non-empty bundle name.
            return assetBundleName != string.Empty;
		}

		return false;
	}


}
