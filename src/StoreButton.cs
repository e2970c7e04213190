using UnityEngine;

// Class to open the store when the button is pressed.
public class StoreButton : MonoBehaviour
{
    
	public bool bOpensOnClick;

	public Constants.eCareer careerType;

	/// <summary>
	/// This is NGUI's click message. It only opens the store when bOpensOnClick is set, and other
	/// code can call OpenStore directly.
	/// </summary>
	void OnClick()
	{
		if (bOpensOnClick)
		{
			OpenStore();
		}
	}

	public void OpenStore()
	{
		Debug.Log("Open Store");
		IAPManager.Instance.OpenStore(careerType);

		SoundManager.Instance.PlayFX( SFXNames.ButtonPress );
	}
}
