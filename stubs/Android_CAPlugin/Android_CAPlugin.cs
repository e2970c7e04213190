// Stand-in for the Android_CAPlugin device plug-in: the device's API level (from SystemInfo.operatingSystem,
// "... API-26") and the gallery permission. GrantPermission is the system prompt; the player's answer to it is
// allowOnRequest (true: "Allow"). A host or test may set both. Granted, the permission is kept across launches,
// as a device keeps it: the file galleryPermission in the data folder.
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class Android_CAPlugin
{
	public enum AndroidPermission { GalleryPermission }

	static Android_CAPlugin _instance;
	public static Android_CAPlugin instance { get { return _instance ?? (_instance = new Android_CAPlugin()); } }

	static string Kept => Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), "galleryPermission");
	public bool galleryPermission { get { return File.Exists(Kept); } set { if (value) File.WriteAllText(Kept, ""); else File.Delete(Kept); } }
	public bool allowOnRequest = true;

	public int GetAPILevel()
	{
		Match m = Regex.Match(SystemInfo.operatingSystem ?? "", @"API-(\d+)");
		return m.Success ? int.Parse(m.Groups[1].Value) : 0;
	}

	public bool GetGalleryPermission() { return galleryPermission || GetAPILevel() <= 22; }

	public static void GrantPermission(AndroidPermission permission)
	{
		if (instance.allowOnRequest) instance.galleryPermission = true;
	}
}
