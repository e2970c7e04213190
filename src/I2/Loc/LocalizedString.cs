/*
 * A serializable term reference that converts to and from string. Converting it to a string
 * translates the term for the current language and applies the global parameters.
 */
namespace I2.Loc
{
	using UnityEngine;
	
	[System.Serializable]
	public struct LocalizedString
	{	
		public string mTerm;
		public bool mRTL_IgnoreArabicFix;
		public int mRTL_MaxLineLength;
		public bool mRTL_ConvertNumbers;

		public static implicit operator string(LocalizedString s) { return s.ToString(); }
	
		public static implicit operator LocalizedString(string term) 
		{ 
			return new LocalizedString{mTerm= term };
		}
	
		public override string ToString()
		{
			// The stored flags are negated, so a default struct asks for the RTL fix and passes
			// true as the last argument.
			var Translation = LocalizationManager.GetTermTranslation( mTerm, !mRTL_IgnoreArabicFix, mRTL_MaxLineLength, !mRTL_ConvertNumbers );
			LocalizationManager.ApplyLocalizationParams(ref Translation, null);
			return Translation;
		}
	}
}
