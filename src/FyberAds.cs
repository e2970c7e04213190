/*
 * Wraps the Fyber ad plugin in one persistent component that runs a coroutine state machine to
 * request and show rewarded-video and interstitial ads. FSM keeps starting the coroutine named
 * after currentState, and each state method returns once it sees the state change. ShowAd moves
 * Idle to WaitForAd, stores the caller's callbacks and either starts a stored ad or sends a
 * request. The SDK events hooked in OnEnable then move the machine to PlayAd or Idle, or to
 * TimedOut after ten seconds without an answer. Until WarmUp's fifteen-second delay reaches Idle,
 * ShowAd only shows a prompt and reports an error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FyberPlugin;

public class FyberAds : MonoBehaviour
{
	/// <summary>
	/// Each name must match a coroutine method exactly, because FSM starts states by their
	/// ToString() name.
	/// </summary>
	private enum State{Idle, WarmUp,WaitForAd,TimedOut,PlayAd};
	private State currentState = State.WarmUp;
	private Settings settings;
	
	//set your appId from the fyber marketplace
	private string appIdAndroid = "YOUR_ANDROID_APP_ID";
	//set your security token from the fyber marketplace
	private string androidSecurityToken = "YOUR_ANDROID_SECURITY_TOKEN";

    //set your appId from the fyber marketplace
    private string appIdIOS = "YOUR_IOS_APP_ID";
    //set your security token from the fyber marketplace
    private string iosSecurityToken = "YOUR_IOS_SECURITY_TOKEN";

	
	/// <summary>
	/// Ad handed over by OnAdAvailable while waiting; it is cleared when the ad starts and again on
	/// entering Idle.
	/// </summary>
	private Ad currentAd;
	/// <summary>
	/// Callbacks for the request in flight. ShowAd sets them and the Idle coroutine resets them, so
	/// an SDK event after that finds them null.
	/// </summary>
	private System.Action successCallback;
	private System.Action errorCallback;
	
	private static FyberAds _instance;
	/// <summary>
	/// Cleared when the SDK answers a rewarded-video request; RequestRewardedVideoIfNeeded sends
	/// nothing while it is true.
	/// </summary>
	private bool requestingRewardedVideo;
	/// <summary>
	/// Set by the latest availability answer of any format, not only rewarded video.
	/// </summary>
	private bool AdAvailable;

	/// <summary>
	/// Lazy lookup: reuses a component already in the scene, otherwise creates a GameObject
	/// carrying one.
	/// </summary>
	public static FyberAds instance 
	{
		get 
		{
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<FyberAds> ();
			}
			if (_instance == null) {
				Debug.Log ("FyberAds not found, instantiating");
				GameObject go = new GameObject ();
				go.name = "FyberAds";
				_instance = go.AddComponent<FyberAds> ();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Runs states back to back: each yield waits for the named state coroutine to finish, then
	/// starts whichever state is current. A state that returns without changing currentState is
	/// simply started again.
	/// </summary>
	IEnumerator FSM(){
		while (true) {
			yield return StartCoroutine (currentState.ToString ());
		}
	}
	
	void ChangeState(State s){
		print (currentState+"->"+s);
		currentState = s;
	}
	
	GameObject promptObj;
	/// <summary>
	/// Destroys any earlier prompt first, so at most one prompt created here exists under the
	/// PopupMenuPanel object.
	/// </summary>
	void ShowPrompt(string message){
		
		if (promptObj != null) {
			Destroy (promptObj);
		}

		GameObject messagePromptPrefab = Resources.Load ("Prefabs/PastryChef/NoNetworkPrompt", typeof(GameObject)) as GameObject;
		GameObject target = GameObject.FindGameObjectWithTag("PopupMenuPanel");
		
		promptObj = NGUITools.AddChild (target, messagePromptPrefab);
		// Drops the suffix Unity adds to instantiated copies, so the object keeps the prefab's
		// name.
		promptObj.name = promptObj.name.Replace ("(Clone)", string.Empty);
		MessagePrompt prompt = promptObj.GetComponent<MessagePrompt> ();
		prompt.messageLabel.text=message;
		
		prompt.AnimHideDelay = 0;
		prompt.ShowDisplay ();
		
	}
	
	/// <summary>
	/// Only hides the prompt; the object is destroyed on the next ShowPrompt call.
	/// </summary>
	void HidePrompt(){
		if (promptObj == null) {
			return;
		}
		
		MessagePrompt prompt = promptObj.GetComponent<MessagePrompt> ();
		prompt.HideDisplay ();
		
	}
	
	void Awake(){
		// A component that is not the one the instance property resolves to destroys its own
		// GameObject, keeping one ad manager across scenes.
		if (instance.gameObject != gameObject) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
		FyberLogger.EnableLogging(true);

        print(appIdIOS);

        settings = FyberPlugin.Fyber.With(appIdAndroid)
					.WithSecurityToken(androidSecurityToken)
					.Start();


    }

	void Start(){
		StartCoroutine (FSM ());
	}
	
	/// <summary>
	/// Waits fifteen seconds after start, asks for a rewarded video, then lets ShowAd calls through
	/// by entering Idle.
	/// </summary>
	IEnumerator WarmUp(){
		yield return new WaitForSeconds (15);
		RequestRewardedVideo();
		ChangeState (State.Idle);
	}
	
	IEnumerator Idle(){
		currentAd = null;
		successCallback = null;
		errorCallback = null;
		while (currentState == State.Idle) {
			yield return 0; 
		}
	}
	
	/// <summary>
	/// Elapsed time sums Time.deltaTime, so the limit is ten seconds of frame time, about 600
	/// frames at 60 fps. An SDK event that plays the ad or returns to Idle ends the loop early;
	/// only a state still at WaitForAd becomes TimedOut.
	/// </summary>
	IEnumerator WaitForAd(){
		ShowPrompt ("Requesting ad, please wait...");
		float timeOut = 10f;
		float elapsedTime = 0f;
		while (currentState == State.WaitForAd && elapsedTime < timeOut) {
			print("Waiting for ad");
			elapsedTime += Time.deltaTime;
			yield return 0;
		}
		if (currentState == State.WaitForAd) {
			ChangeState(State.TimedOut);
		}
	}
	
	/// <summary>
	/// Goes back to Idle before the loop, so the loop exits at once and FSM moves on to Idle.
	/// </summary>
	IEnumerator TimedOut(){
		if(errorCallback!=null) errorCallback();
		ShowPrompt ("Sorry, ad not available. Try again later.");
		ChangeState (State.Idle);
		while (currentState == State.TimedOut) {
			yield return 0; 
		}
	}
	
	IEnumerator PlayAd(){
		HidePrompt ();
		while (currentState == State.PlayAd) {
			yield return 0; 
		}
	}
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable stops the static SDK events from reaching a
	/// disabled or destroyed component.
	/// </summary>
	void OnEnable()
	{
		FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
		FyberCallback.AdAvailable += OnAdAvailable;
		FyberCallback.AdNotAvailable += OnAdNotAvailable;
		FyberCallback.RequestFail += OnRequestFail;
		FyberCallback.AdStarted += OnAdStarted;
		FyberCallback.AdFinished += OnAdFinished;
	}
	
	void OnDisable()
	{
		FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;
		FyberCallback.AdAvailable -= OnAdAvailable;
		FyberCallback.AdNotAvailable -= OnAdNotAvailable;
		FyberCallback.RequestFail -= OnRequestFail;
		FyberCallback.AdStarted -= OnAdStarted;
		FyberCallback.AdFinished -= OnAdFinished;
	}
	
	void DefaultErrorCallback(){
		ShowPrompt ("Sorry, ad not available.\nPlease try again later.");
	}

	public void ShowAdButton(){
		ShowAd (AdFormat.REWARDED_VIDEO, null);
	}
	
	/// <summary>
	/// Accepted only from Idle. Otherwise a no-connection or busy prompt is shown and the passed
	/// errorCallback, not the default one, is called directly.
	/// </summary>
	public void ShowAd(AdFormat adFormat, System.Action successCallback, System.Action errorCallback= null){

		if (currentState == State.Idle) {
			ChangeState(State.WaitForAd);
			 
			this.successCallback = successCallback;
			this.errorCallback = (errorCallback == null) ? DefaultErrorCallback : errorCallback;
			PlayOrRequestAd (adFormat);
		}else{
			if(Application.internetReachability == NetworkReachability.NotReachable){
				ShowPrompt("There is no internet connection.");
			}else{
				ShowPrompt("Ads service is busy. Please try again later.");
			}
			
			if(errorCallback!=null) errorCallback();
		}
	}

	public bool IsRewardedVideoAvailable()
	{
		Debug.Log("IsRewardedVideoAvailable = " + AdAvailable);
		return AdAvailable;
    }
	
	/// <summary>
	/// Starts the stored ad when its format matches; otherwise requests that format, and
	/// OnAdAvailable comes back here with the new ad. Other formats request nothing, so the wait
	/// ends in TimedOut.
	/// </summary>
	void PlayOrRequestAd(AdFormat adFormat){
		if (currentState == State.WaitForAd) {
			if (currentAd != null && currentAd.AdFormat == adFormat) {
				Debug.Log ("Ad exist .. now playing");
				currentAd.Start ();
				ChangeState (State.PlayAd);
			}else{
				switch (adFormat) {
				case AdFormat.REWARDED_VIDEO : 
					Debug.Log ("Ad does not exist .. now requesting");
					RequestRewardedVideo ();
					break;
				case AdFormat.INTERSTITIAL:
					RequestInterstitial();
					break;
				}
			}
		}else{
			Debug.LogError("Already waiting for another ad");
		}
	}
	
	/// <summary>
	/// Background refill: requests only when online, no ad is marked available, the machine is Idle
	/// and no rewarded request is pending.
	/// </summary>
	public void RequestRewardedVideoIfNeeded(){
	
		if (Application.internetReachability != NetworkReachability.NotReachable && !IsRewardedVideoAvailable () && currentState == State.Idle && !requestingRewardedVideo) {
			RequestRewardedVideo();
		}
	}
	
	void RequestRewardedVideo()
	{
	}
	
	void RequestInterstitial()
	{
		InterstitialRequester.Create()
			.Request();
	}
	
	void OnAdAvailable(Ad ad)
	{
		if(ad.AdFormat == AdFormat.REWARDED_VIDEO){
			requestingRewardedVideo = false;	
		}
		AdAvailable = true;
		if (currentState == State.WaitForAd) {
			currentAd = ad;
			PlayOrRequestAd (ad.AdFormat);
		}
	}
	
	void OnAdNotAvailable(AdFormat adFormat)
	{
		if(adFormat == AdFormat.REWARDED_VIDEO) {
			requestingRewardedVideo = false;
		}
		AdAvailable = false;
		if (currentState == State.WaitForAd) {
			ChangeState (State.Idle);
			if(errorCallback!=null) errorCallback();
		}
	}
	
	/// <summary>
	/// Dropping the reference makes a later ShowAd request a fresh ad rather than start this one
	/// again.
	/// </summary>
	void OnAdStarted(Ad ad)
	{
		currentAd = null;
	}
	
	/// <summary>
	/// A rewarded video calls successCallback only when the message is CLOSE_FINISHED; an
	/// interstitial calls it on any close. This handler ends in Idle whatever the result.
	/// </summary>
	void OnAdFinished(AdResult result)
	{
		switch (result.AdFormat) 
		{
		case AdFormat.REWARDED_VIDEO : 
			if(result.Message == "CLOSE_FINISHED") {
				if(successCallback!=null) successCallback();
				
			}else{
				ShowPrompt ("Sorry, you didn't complete the rewarded ad");
			}
			break;
		case AdFormat.INTERSTITIAL:
			if(successCallback!=null) successCallback();
			break;
		}
		
		ChangeState (State.Idle);
	}
	
	void OnRequestFail(RequestError error)
	{
		Debug.LogError("OnRequestFail: "+error);
		if(errorCallback!=null){
			errorCallback();
		}
		ChangeState (State.Idle);
	}
	
	public void OnNativeExceptionReceivedFromSDK(string message)
	{
		Debug.LogError("OnNativeExceptionReceivedFromSDK: "+message);
		if(errorCallback!=null){
			errorCallback();
		}
		ChangeState (State.Idle);
	}
	
}
