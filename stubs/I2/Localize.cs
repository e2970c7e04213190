// Stand-in for I2 Localization's Localize component: shows its term's translation (with {[NAME]} parameters filled)
// on the NGUI UILabel or UI Text of its object, when enabled and whenever the language changes.
using UnityEngine;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string mTerm;
		string shownTerm, shownLanguage;

		public string Term { get { return mTerm; } set { mTerm = value; OnLocalize(true); } }

		void OnEnable() { OnLocalize(); }

		public void OnLocalize(bool Force = false)
		{
			if (!enabled || !gameObject.activeInHierarchy || string.IsNullOrEmpty(mTerm)) return;
			string language = LocalizationManager.CurrentLanguage;
			if (!Force && shownTerm == mTerm && shownLanguage == language) return;
			shownTerm = mTerm; shownLanguage = language;
			string translation = LocalizationManager.GetTermTranslation(mTerm, LocalizationManager.IsRight2Left);
			LocalizationManager.ApplyLocalizationParams(ref translation, gameObject);
			UILabel label = GetComponent<UILabel>();
			if (label != null) { label.text = translation; return; }
			UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text>();
			if (text != null) text.text = translation;
		}
	}
}
