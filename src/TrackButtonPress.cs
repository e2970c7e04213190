/*
 * On each click, sends a "Funnel" analytics event carrying EventName and EventCategory.
 */
using UnityEngine;

	
	public class TrackButtonPress : MonoBehaviour
	{
		public string EventCategory;
		public string EventName;
		
		void OnClick()
		{
			Analytics.KontagentDictionaryTracker(
				"Funnel",
				EventName,
				null,
				EventCategory,
				null,
				null
			);
		}
	}
