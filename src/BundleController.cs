using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Entry point for checking and downloading content groups. Whichever instance ran Start last
/// becomes the static instance.
/// </summary>
public class BundleController : MonoBehaviour
{

	public static BundleController instance;
	BundleManager bundles;

	public string group;

	/// <summary>
	/// Reports to the caller whether the group has new packages, whether no manifest exists yet (a
	/// download is required), and whether the network was unreachable.
	/// </summary>
	public delegate void OnDownloadCheck(string bundleGroup, bool newDownload, bool downloadRequired, bool NoNet);
		
		private void Start()
		{
			instance = this;
		}
		
		/// <summary>
		/// Checks if there is a new download available for a particular Group of assets
		/// </summary>
		/// 
		public void CheckAssetBundleGroupDownload(string bundleGroup, OnDownloadCheck onDownloadCheck)
		{
			// The group is kept in a field that the coroutine copies before its first yield, so a
			// second call before the first finishes does not change the group used by the first.
			group = bundleGroup;
			StartCoroutine(CheckBundleDownload( onDownloadCheck));
		}	
		
		IEnumerator CheckBundleDownload(OnDownloadCheck onDownloadCheck)
		{
			string group = this.group;
			bool newDownload = false;
			bool downloadRequired = false;
			bool NoNet = false;
		// The BundleManager is looked up once and cached; without one the callback is never
		// invoked.
		if(bundles == null)
		{
			bundles = FindObjectOfType<BundleManager>();
			
			if(bundles == null)
			{
				Debug.LogError(" BundleManager does not exist" );
				yield break;
			}
		}


		bundles.InitBundleGroup(group);
		// Read right after InitBundleGroup, so it tells whether this group's manifest exists
		// before any refresh from the server.
		if(!BundleManager.BundlesManifesExists){
							downloadRequired = true;
			if(Application.internetReachability == NetworkReachability.NotReachable){
				NoNet= true;
			}
			else{
				NoNet=false;
			}
		}
		else{
			downloadRequired = false;
		}
				// The manifest is refreshed whenever the network is reachable, even if it already
				// exists locally.
				if(Application.internetReachability != NetworkReachability.NotReachable){
				yield return	StartCoroutine(	bundles.UpdateManifestFromRemote(group, null));
			}
			else{
				NoNet = true;
			}
		// newDownload stays false unless DownloadAllAtStart is set.
		if(bundles.DownloadAllAtStart)
		{
			string[] bundlesToDownload = bundles.GetAllBundlesToDownload();
			Debug.Log(" ***** downloadBundles "+bundlesToDownload.Length);
			if(bundlesToDownload.Length > 0)
			{
				newDownload = true;
			}
			else
			{
				newDownload = false;
			}
		}
		
		if(onDownloadCheck != null)
		{
			onDownloadCheck(group, newDownload, downloadRequired, NoNet);
		}
			
		yield return null;
	}
	
	
	/// <summary>
	/// Starts the download for a particular Group of assets
	/// </summary>
	/// 
	public void StartAssetBundleGroupDownload(string bundleGroup, 
		BundleManager.OnBundleDownloaded onBundleDownloaded = null, BundleManager.OnBundleNotDownloaded onBundleNotDownloaded = null)
	{
		
		StartCoroutine(StartABDownload(bundleGroup, onBundleDownloaded,onBundleNotDownloaded));
	}	
	
	/// <summary>
	/// Uses the cached BundleManager, looking it up first if no check has run yet.
	/// </summary>
	IEnumerator StartABDownload(string bundleGroup, 
		BundleManager.OnBundleDownloaded onBundleDownloaded = null, BundleManager.OnBundleNotDownloaded onBundleNotDownloaded = null)
	{
		if(bundles == null)
		{
			bundles = FindObjectOfType<BundleManager>();
			
			if(bundles == null)
			{
				Debug.LogError(" BundleManager does not exist" );
				yield break;
			}
		}
		bundles.InitBundleGroup(bundleGroup);
		string[] bundlesToDownload = bundles.GetAllBundlesToDownload();
				
		if(bundlesToDownload.Length > 0){
			yield return StartCoroutine(bundles.DownloadBundleSet(bundlesToDownload, onBundleDownloaded, onBundleNotDownloaded));
		}
		// Waits 3 seconds, then asks again for the packages still missing and retries those once.
		// Packages that fail twice are not retried here.
		yield return new WaitForSeconds(3.0f);

		bundlesToDownload = bundles.GetAllBundlesToDownload();
		if(bundlesToDownload.Length > 0){ // If any bundle failed to download, Redownload automatically before loading the scenes
			Debug.Log ("&&&&&&&&&&&&&&&&&&   Redownloading bundles");

			yield return StartCoroutine(bundles.DownloadBundleSet(bundlesToDownload, onBundleDownloaded,onBundleNotDownloaded));	
		}
	}
	
}
