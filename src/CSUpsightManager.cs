/*
 * Keeps one persistent manager object that marks an analytics session as started and logs the
 * custom events the Analytics class passes in once that flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSUpsightManager : MonoBehaviour
{
	public bool isIniti;
	public string apiKey;
	
	public string iosAppToken = "YOUR_IOS_APP_TOKEN";
	public string iosAppSecret = string.Empty;
	public string iosDebugAppToken = "YOUR_IOS_DEBUG_APP_TOKEN";
	public string iosDebugAppSecret = string.Empty;
	public string   androidGooglePlayAppToken = "YOUR_GOOGLE_PLAY_APP_TOKEN";
	public string   androidAmazonAppToken = "YOUR_AMAZON_APP_TOKEN";
	public string   androidAppSecret = string.Empty;

	protected static CSUpsightManager _instance;
	
	public static CSUpsightManager Instance
	{
		get
		{
			// Lazy lookup: reuse an instance already in the scene, otherwise create a new
			// GameObject for one, and keep it across scene loads.
			if( _instance == null )
			{
				_instance = FindObjectOfType<CSUpsightManager>();
				
				if( _instance == null )
				{
					_instance = new GameObject( "CSUpsightManager" ).AddComponent<CSUpsightManager>();
				}
				
				DontDestroyOnLoad( _instance.gameObject );
			}
			
			return _instance;
		}
	}

	void Awake()
	{
		if( _instance == null )
		{
			_instance = this;
			DontDestroyOnLoad( this );
		}
		else
		{
			// A second manager destroys its own GameObject, but Destroy takes effect at the end of
			// the frame, so the rest of Awake still runs on it.
			if( this != _instance )
			{
				Destroy( this.gameObject );
			}
		}

		if (SystemInfo.deviceModel.Contains("Amazon"))
		{
			apiKey = androidAmazonAppToken;
		}
		else
		{
			apiKey = androidGooglePlayAppToken;
		}
		StartSession();
	}

	public void EndSession()
	{
		// Clearing the static reference lets the next Instance access find or create a fresh
		// manager.
		_instance = null;
		DestroyImmediate( this.gameObject );
	}

	public void StartSession()
	{
		Debug.Log("Calling KontangentBinding.startSession");
		
		isIniti = true;
	}

	public void CustomEvent(string val, Dictionary<string, string> dict)
	{
		if(isIniti){
			Debug.Log( "Sending Custom Event -> " + val );
		}	
		
	}
	
	
	
	void OnApplicationPause(bool pauseStatus) {
		
		if(!pauseStatus) {
			
		}
	}
}
