/*
 * Opens a reward screen, instantiating it from the prefab under the nearest parent UIPanel on
 * first use, and reactivating that instance afterward.
 */
using UnityEngine;

public class WalletButton : MonoBehaviour {

	public GameObject prefab;

	GameObject rewardScreen = null;

	public void OpenRewardScreen( )
	{
		if(rewardScreen == null)
		{
			UIPanel panel = GetComponentInParent<UIPanel>( );

			rewardScreen = Instantiate(prefab, Vector3.zero, Quaternion.identity, panel.transform );
		}
			
		rewardScreen.SetActive(true);
	}
}
