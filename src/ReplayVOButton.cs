using UnityEngine;

public class ReplayVOButton : MonoBehaviour
{		
	//play the last VO button
	void OnClick()
	{
		// The button sound plays only when ReplayLastVO returns true.
		if(SoundManager.Instance.ReplayLastVO())
		{
			SoundManager.Instance.PlayFX( SFXNames.ButtonPress );
		}
	}
}
