/*
 * Maps career stars to pastry titles, StarIncForTitle stars per title, and gives the localized
 * display name for each title. A single instance is created on first access to Instance.
 * GetTitleForStars and GetNextTitle keep title ordinals within 0 to 4, and ProductCountForTitle
 * rejects any ordinal outside that range.
 */
using UnityEngine;

public class PastryCareerSettings
{
	
	public const int StarIncForTitle = 2;

	// Every two stars require new title
	int[] productCountForTitle = new int[5];
	public const int MAXDECORATIONS = 40;

	protected static PastryCareerSettings instance;

	private PastryCareerSettings ()
	{
		Load();
	}

	public static PastryCareerSettings Instance
	{
		get {
			if (instance == null)
			{
				instance = new PastryCareerSettings ();
			}			
			return instance;
		}
	}
	
	void Load()
	{
	}

	/// <summary>
	/// A title's threshold is its ordinal times 2, so ordinal 3 needs 6 stars.
	/// </summary>
	public int StarsForTitle(PastryTitle title)
	{
		return (int)title*StarIncForTitle;
	}
	
	/// <summary>
	/// Checks ordinals 0 to 5, so only 0, 2, 4, 6, 8 and 10 are accepted.
	/// </summary>
	public bool IsValidIncAmount(int val)
	{
		for(int i=0; i<=5; i++) {
			if(val == StarsForTitle((PastryTitle)i)) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// InverseLerp clamps the result to 0 to 1. Example: ordinal 1 with 3 stars spans 2 to 4 stars
	/// and gives 0.5. At or above MASTER the result is 0.
	/// </summary>
	public float GetPercentFromNextLevel(PastryTitle title, int val)
	{
		if((int)title>=(int)PastryTitle.MASTER) return 0.0f;
		
		int nextVal = StarsForTitle((PastryTitle)((int)title+1));
		int currentVal = StarsForTitle(title);
		return Mathf.InverseLerp((float)currentVal, (float)nextVal, (float)val);
	}

	public int GetMaxAllowedStars()
	{
		return this.StarsForTitle(PastryTitle.MASTER);
	}
	
	public PastryTitle GetTitleForStars(int amount)
	{
		// Integer division rounds toward zero before the clamp: 5 stars gives 2, 9 or more gives
		// 4, and -3 gives -1, which clamps to 0.
		int titleVal = amount/2;
		titleVal = Mathf.Clamp(titleVal, 0, 4);
		return (PastryTitle)titleVal;
	}
	
	public PastryTitle GetNextTitle(PastryTitle title)
	{
		int titleVal = (int)title;
		titleVal++;
		// The last title is its own successor, so ordinal 4 returns 4.
		if(titleVal >= 5)
			titleVal = 4;
		return (PastryTitle)titleVal;
	}
	
	public int ProductCountForTitle( PastryTitle title )
	{
		int titleVal = (int)title;
		// An out-of-range ordinal logs an error and returns 0 instead of indexing past the five
		// slots.
		if ( titleVal < 0 || titleVal >= 5 )
		{
			Debug.LogError( "Invalid pastry title index." );
			return 0;
		}
		
		return productCountForTitle[titleVal];
	}
	
	public string DisplayStringForTitle(PastryTitle title, bool hasToSuffix = false)
	{
		string returnStr = string.Empty;
		// hasToSuffix selects the "To..." localization key for each title; a value outside the
		// five cases returns an empty string.
		switch(title)
		{
			case PastryTitle.BEGINNER:
				if(hasToSuffix) returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_ToBeginnerPastryChef");
				else returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_BeginnerPastryChef");
				break;
			case PastryTitle.APPRENTICE:
				if(hasToSuffix) returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_ToApprenticePastryChef");
				else returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_ApprenticePastryChef");
				break;
			case PastryTitle.PASTRY:
				if(hasToSuffix) returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_ToPastryChef");
				else returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_PastryChef");
				break;
			case PastryTitle.PRO:
				if(hasToSuffix) returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_ToProPastryChef");
				else returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_ProPastryChef");
				break;
			case PastryTitle.MASTER:
				if(hasToSuffix) returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_ToMasterPastryChef");
				else returnStr = I2.Loc.ScriptLocalization.Get("LOC_KEY_Professions_MasterPastryChef");
				break;
			default:
				return string.Empty;
		}
		return returnStr;
	}
}
