/*
 * Sets the localization language from a language code and sets both static AmazonKids flags
 * together.
 */
using UnityEngine;
using I2.Loc;

public class ChangeLanguage : MonoBehaviour 
{
 
	void OnEnable()
	{
		// The object switches itself off as soon as it is enabled, so it stays inactive.
		this.gameObject.SetActive(false);
	}
	 
	public void Change(string lang)
	{
		Debug.Log("changing language");
		LocalizationManager.CurrentLanguageCode = lang;
	}

	public void lockItems()
	{
		AmazonKids.isAmazon = false;
		AmazonKids.isAmazonKids = false;
	}

	public void UnlockItems()
	{
		AmazonKids.isAmazon = true;
		AmazonKids.isAmazonKids = true;
	}
}
