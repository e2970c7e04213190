/*
 * Plays the first voice line only the first time any instance starts, using a static flag, and
 * plays the second line on every start.
 */
using UnityEngine;

public class PetSelectionVO : MonoBehaviour
{
    static bool firstTime = true;
  
	void Start ()
    {
        if (firstTime)
        {
            Singleton<SoundManager>.Instance.PlayVO("CAR_PV_INFO_002");
            firstTime = false;
        }
        Singleton<SoundManager>.Instance.PlayVO("CAR_PV_INFO_003");
	}
	
	void Update ()
    {
		
	}
}
