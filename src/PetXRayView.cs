using UnityEngine;
using System.Collections.Generic;

public class PetXRayView : CSMonoBehaviour
{
	public GameObject[] painPoints;
	private GameObject activePainPoint;

    /// <summary>
    /// All pain points start hidden; ShowPainPoint turns on only the active one.
    /// </summary>
    void Awake()
    {
        for (var i = 0; i < painPoints.Length; i++)
        {
            painPoints[i].SetActive(false);
        }

		// determine if the xray diagnosis act has been completed already
		NotificationCenter.Instance.SubscribeToEvent(PetVetNotificationNames.GameStateSwitched, this, OnXRayCompleted);
	}
	
	public UITexture GetTexture()
	{
		UITexture texture = this.gameObject.GetComponent<UITexture>();
		return texture;
	}

	/// <summary>
	/// Runs on every game state switch and hides the x-ray view for good once the state leaves
	/// DIAGNOSIS, because nothing here turns it back on.
	/// </summary>
	private void OnXRayCompleted(Dictionary<string, object> parms)
	{
        if(PetVetGameManager.Instance.currentGameState != PetVetGameManager.eGameState.DIAGNOSIS)
        {
			gameObject.SetActive(false);
        }
    }
	
	public void Init()
	{
	}

	/// <summary>
	/// The active pain point is the one at the index of the pet's current pain position.
	/// </summary>
	public void ShowPainPoint(bool val)
	{
        activePainPoint = painPoints[(int)PetVetGameManager.Instance.currentPainPoint.Value];
        activePainPoint.SetActive(val);

        // Pulses the pain point between its scale and half size, repeating in ping-pong over 0.35
        // seconds.
        TweenScale.Begin(activePainPoint, 0.35f, new Vector3(0.5f, 0.5f, 0.5f)).style = UITweener.Style.PingPong;
    }
	
	public GameObject GetPainPoint()
	{
		return activePainPoint;
	}
}
