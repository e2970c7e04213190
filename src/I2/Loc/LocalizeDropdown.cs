/*
 * Fills a Dropdown's options with translations of the listed terms. The options are rebuilt at
 * start, whenever the component is enabled, and on each localization event while the object is
 * active.
 */
namespace I2.Loc
{
	using UnityEngine;
	using System.Collections.Generic;
	using UnityEngine.UI;
	
	[AddComponentMenu( "I2/Localization/Localize Dropdown" )]
	public class LocalizeDropdown : MonoBehaviour
	{
		public List<string> _Terms = new List<string> ();
	
		public void Start()
		{
			LocalizationManager.OnLocalizeEvent += OnLocalize;
			OnLocalize();
		}
	
		public void OnDestroy()
		{
			// Unsubscribing here stops the manager from calling back into a destroyed component.
			LocalizationManager.OnLocalizeEvent -= OnLocalize;
		}
	
		void OnEnable()
		{
			OnLocalize();
		}
	
		public void OnLocalize ()
		{
			// Updates are skipped while the component is disabled or the object is inactive.
			// OnEnable brings the options up to date when it becomes active again.
			if (!enabled || gameObject==null || !gameObject.activeInHierarchy) 
				return;
			
			if (string.IsNullOrEmpty(LocalizationManager.CurrentLanguage))
				return;
	
			UpdateLocalization();
		}
		
		public void UpdateLocalization()
		{
			var dropDown = GetComponent <Dropdown>();
			if (dropDown == null)
				return;
			
			dropDown.options.Clear();
			foreach (var term in _Terms)
			{
				string translation = LocalizationManager.GetTermTranslation(term);
				dropDown.options.Add(new Dropdown.OptionData(translation));
			}
			// Refreshing makes the caption show the translated text for the currently selected
			// index.
			dropDown.RefreshShownValue();
		}
	}
}
