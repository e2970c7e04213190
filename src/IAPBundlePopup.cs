/*
 * A popup for one purchasable bundle. Init fills in the labels, the image, the item ID and the
 * owned and disabled flags. Open activates the popup and scales it up to full size, and Close
 * starts a scale-down tween and deactivates the object in the same call.
 */
using UnityEngine;

public class IAPBundlePopup : MonoBehaviour {
	public UILabel		bundleName;
	public UILabel		bundleInfo;
	public UITexture	contentImage;
	public string		itemID;
	public UILabel		priceStatusLabel;

	bool		disabled;
	bool		owned;

	public void Init (string name, string info, string ID, string price, bool isOwned, bool isDisabled, Texture contentImage)
	{
		this.bundleName.text = name;
		this.bundleInfo.text = info;
		this.itemID = ID;
		this.priceStatusLabel.text = price;
		this.owned = isOwned;
		this.disabled = isDisabled;
		this.contentImage.mainTexture = contentImage;
	}

	public void Open()
	{
		this.gameObject.SetActive(true);
		// The scale is not reset first, so the tween starts from whatever local scale the object
		// currently has.
		iTween.ScaleTo (this.gameObject, iTween.Hash ("scale", Vector3.one, "time", 0.8f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
	}

	public void Close()
	{
		iTween.ScaleTo (this.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.8f, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
		this.gameObject.SetActive(false);
	}

	void	BuyIAP()
	{
	}
}
