/*
 * Turns on culture-info switching in the localization manager once, at start.
 */
using UnityEngine;

namespace I2.Loc
{
	public class AutoChangeCultureInfo : MonoBehaviour 
	{
		public void Start()
		{
			LocalizationManager.EnableChangingCultureInfo(true);
		}
	}
}
