// Stand-in for the ScreenshotManager camera-roll plug-in: SaveImage, run as a coroutine, saves the picture into the
// album folder <persistentDataPath>/Gallery/<albumName>/ (the device gallery here). JPEG encoding is not rebuilt,
// so the picture is always stored as PNG, under the file name with a .png extension.
using System.Collections;
using System.IO;
using UnityEngine;

public class ScreenshotManager
{
	public static IEnumerator SaveImage(Texture2D texture, string fileName, string albumName = "MyScreenshots", string fileType = "jpg")
	{
		string folder = Path.Combine(Application.persistentDataPath, "Gallery", albumName);
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName) + ".png");
		File.WriteAllBytes(path, texture.EncodeToPNG());
		yield return null;
	}
}
