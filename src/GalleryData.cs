/*
 * Keeps a saved list of screenshot records and the image files they point to. The single
 * controller is created on first use of Instance. It reads GalleryData.json from the persistent
 * data folder, or first writes an empty one, and turns each JSON entry into a PhotoData. AddPhoto
 * and Delete change the in-memory list and then rewrite the whole JSON file through
 * SaveGalleryData. The static helpers check, load or delete the image file named by a record.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using Assets.Common.Scripts;

// PhotoData structure
public class PhotoData
{
	public string fileName;
	public string customerName;
	public string creationDateString;
	public int width;
	public int height;
	/// <summary>
	/// In this custom format "y" gives the year without century or leading zero, while "/" and "tt"
	/// use the current culture's date separator and AM/PM designator.
	/// </summary>
	private string dateFormat = "M/d/y";
	private string timeFormat = "h:mm tt"; //12:00 pm or 12:00 am

	public PhotoData(string file, string customer, DateTime date, int w, int h)
	{
		fileName = file;
		customerName = customer;
		// Date and time are stored already formatted as one string, so the record keeps no
		// DateTime. The string constructor below takes this text back unchanged when loading.
		creationDateString = date.ToString (dateFormat) + ", " + date.ToString (timeFormat);
		width = w;
		height = h;
	}

	public PhotoData(string file, string customer, string date, int w, int h)
	{
		fileName = file;
		customerName = customer;
		creationDateString = date;
		width = w;
		height = h;		
	}
}

// Singleton
// Used to load screenshot data from json file
public class GalleryRollController
{
	private static GalleryRollController instance;
	private LitJson.JsonData fileData;
	/// <summary>
	/// Direct edits to this public list reach the file only on a later SaveGalleryData call.
	/// </summary>
	public List<PhotoData> photoData;
	private static string screenShotFileName = "GalleryData.json";

	GalleryRollController()
	{
		photoData = new List<PhotoData> ();

		// The list is still empty here, so when no file can be read, CreateNewFile writes an empty
		// gallery and reads it back.
		fileData = LoadSavedData (screenShotFileName);
		if (fileData == null)
			fileData = CreateNewFile (screenShotFileName);
		InitFromJson (fileData);
	}

	public static GalleryRollController Instance
	{
		get{
			// Lazy creation means the first access does the disk load.
			if (instance == null)
				instance = new GalleryRollController ();
			return instance;
		}
	}

	// Load saved screenshot information
	private LitJson.JsonData LoadSavedData(string filename)
	{
		string path = Application.persistentDataPath + "/" + filename;
		try
		{
			// Any read or parse failure, including a missing file, lands in the catch and yields
			// null.
			string jsonData = System.IO.File.ReadAllText(path);
			return LitJson.JsonMapper.ToObject(jsonData);
		}
		catch
		{
			Debug.Log ("GALLERYROLLCONTROLLER: No saved data, loading new gallery data");
			return null;
		}
	}

	LitJson.JsonData CreateNewFile(string fileName)
	{
		// This writes the current list, which is empty during construction, so the file read back
		// holds an empty photoData array. If the write failed, the read fails too, null comes back
		// and InitFromJson leaves the list empty.
		CreateNew ();

		string path = Application.persistentDataPath + "/" + fileName;
		try
		{
			string jsonData = System.IO.File.ReadAllText(path);
			return LitJson.JsonMapper.ToObject(jsonData);
		}
		catch(Exception e)
		{
			Debug.Log (e);
			return null;
		}
	}

	void CreateNew()
	{
		try
		{
			SaveGalleryData ();
		}
		catch(Exception e)
		{
			Debug.Log (e);
		}
	}

	// Save screenshot data to json file
	public void SaveGalleryData()
	{
		LitJson.JsonData data = new LitJson.JsonData ();
		LitJson.JsonData pictures = new LitJson.JsonData ();
		pictures.SetJsonType (LitJson.JsonType.Array);
		for (int i = 0; i < photoData.Count; i++)
		{  
			// Null entries are left out, so the file can hold fewer records than the list.
			if (photoData[i] != null)
			{
				LitJson.JsonData jsonPic = new LitJson.JsonData ();
				jsonPic ["fileName"] = photoData [i].fileName;
				jsonPic ["customer"] = photoData [i].customerName;
				jsonPic ["creationDate"] = photoData [i].creationDateString;
				jsonPic ["width"] = photoData [i].width;
				jsonPic ["height"] = photoData [i].height;
				pictures.Add (jsonPic);
			}			
		}
		// The resulting JSON is an object whose photoData array holds one object per photo with
		// fileName, customer, creationDate, width and height.
		data ["photoData"] = pictures; 

		try
		{
			// The whole file is rewritten on every save, and write errors are only logged, so
			// callers never see them.
			System.IO.File.WriteAllText(Application.persistentDataPath + "/" + screenShotFileName, data.ToJson().ToString());
		}
		catch(Exception e)
		{
			Debug.Log (e);
		}

	}

	// Initialize gallery from JSON file
	private void InitFromJson(LitJson.JsonData data)
	{
		if (data == null)
			return;
		LitJson.JsonData pictures = data ["photoData"];
		for (int i = 0; i < pictures.Count; i++)
		{ 
			// Each entry is parsed on its own, so an entry with a missing key or wrong type is
			// logged and skipped while the rest still load.
			try
			{
				string fileName = (string)pictures [i] ["fileName"];
				string customerName = (string)pictures [i] ["customer"];
				string creationDateString = (string)pictures [i] ["creationDate"];
				int w = (int)pictures [i] ["width"];
				int h = (int)  pictures [i] ["height"];
				PhotoData photo = new PhotoData (fileName, customerName, creationDateString, w, h);
				photoData.Add (photo);
			}
			catch
			{
				Debug.Log ("GALLERYROLLCONTROLLER: Couldn't Initialize with the given JsonData");
			}
		}   
	}

	// Point the gallery(PastryChefPhotoGallery) to this screenshot.
	public void AddPhoto(PhotoData data)
	{
		// Each add rewrites the JSON file right away.
		photoData.Add (data);
		SaveGalleryData ();
	}

	// Check if screenshot exists on the corresponding file location.
	public static bool DoesImageExist(PhotoData data)
	{
		// Image files sit beside the JSON file, under the file name stored in the record.
		string path = Application.persistentDataPath + "/" + data.fileName;
		return System.IO.File.Exists (path);
	}

	// Retrieve texture from file and return it.
	public static Texture2D GetTextureFromData(PhotoData data)
	{
		if (DoesImageExist (data))
		{
			string path = Application.persistentDataPath + "/" + data.fileName;
			byte[] fileData = System.IO.File.ReadAllBytes (path);
			Texture2D tex = new Texture2D (data.width, data.height);
			tex.LoadImage (fileData); //..this will auto-resize the texture dimensions.
			return tex;
		}
		// Callers get null when the image file is missing.
		return null;
	}

	// Delete the selected screenshot if it exists
	public static void Delete(PhotoData data)
	{
		// PhotoData does not override Equals, so Contains matches only the exact stored object. If
		// the image file is already gone, the record stays in the list.
		if (DoesImageExist (data) && instance.photoData.Contains(data))
		{
			string path = Application.persistentDataPath + "/" + data.fileName;
			System.IO.File.Delete (path);
			instance.photoData.Remove (data);
			instance.SaveGalleryData ();
		}
	}
}
