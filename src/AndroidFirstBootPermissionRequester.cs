using UnityEngine;

/// <summary>
/// On the first launch, asks Android (API 23 and up, where permissions are granted at run time)
/// for the gallery permission the photo album needs, through the Android_CAPlugin device plug-in.
/// Later launches ask nothing; the photo gallery asks again when it needs to.
/// </summary>
public class AndroidFirstBootPermissionRequester : MonoBehaviour
{
	const string FirstBootKey = "AndroidFirstBootPermissionsAsked";

	public void CheckPermissions()
	{
		if (PlayerPrefs.GetInt(FirstBootKey, 0) == 1)
			return;
		PlayerPrefs.SetInt(FirstBootKey, 1);
		PlayerPrefs.Save();

		if (Android_CAPlugin.instance.GetAPILevel() > 22 && !Android_CAPlugin.instance.GetGalleryPermission())
			Android_CAPlugin.GrantPermission(Android_CAPlugin.AndroidPermission.GalleryPermission);
	}
}
