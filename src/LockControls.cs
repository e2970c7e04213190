/*
 * Shows a swaying lock on IAP-gated content. A tap opens the IAP store for the configured career
 * and product name.
 */
using UnityEngine;

public class LockControls : MonoBehaviour {

	public GameObject adIcon;
	public Constants.eCareer careerType;
	public string IAPName = string.Empty;
	
	public bool bAnimates = true;
	
	// Use this for initialization
	void Start () {
		if (bAnimates) {
			gameObject.transform.localEulerAngles = new Vector3(0, 0, -5);
			iTween.RotateTo (gameObject,iTween.Hash("name", "lockDanceInPlace", "z", 5f, "time", .75f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine));
		}
	}
	
	public void OpenShop(){
		Singleton<IAPManager>.Instance.OpenStore(careerType, IAPName);
	}
}
