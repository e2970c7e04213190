using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Analytics class that lets Kontagent be set up with minimum of extra calls.
/// </summary>

public static class Analytics
{
	/// <summary>
	/// The simple Kontagent tracker.  Sent to upsight as a Custom Event
	/// with a dictionary of 1 containing "st1:category"
	/// </summary>
	/// <param name="category">Category.</param>
	/// <param name="stringValue">String value.</param>
	public static void SimpleKontagentTracker(string category, string stringValue)
	{
		Track(stringValue, new Dictionary<string, string>{{"st1", category}});
	}


	/// <summary>
	/// The Kontagent dictionary tracker.  This function creates the dictionary
	/// to allow for categories of the tracked event & its level.
	/// </summary>
	/// <param name="category1">Category1.</param>
	/// <param name="KontagentStringValue">Kontagent string value.</param>
	/// <param name="value">Value.</param>
	/// <param name="category2">Category2.</param>
	/// <param name="category3">Category3.</param>
	/// <param name="level">Level.</param>
	public static void KontagentDictionaryTracker(string category1, string KontagentStringValue,
		string value = null, string category2 = null, string category3 = null, string level = null) 
	{
		// st1 is always sent. Other keys are only added when a value is given, so null and missing
		// are treated the same.
		var dict = new Dictionary<string, string>();
		dict.Add("st1", category1);
		if(category2 != null)
			dict.Add("st2", category2);
		if(category3 != null)
			dict.Add("st3", category3);
		if(value != null)
			dict.Add("v", value);
		if(level != null)
			dict.Add("l", level);
		
		Track(KontagentStringValue, dict);
	}
	
	// This will send all event info to Kontagent
	static void Track(string val, Dictionary<string, string> dict)
	{
		// Every tracker call goes through CustomEvent, which does nothing until StartSession has
		// set isIniti.
		CSUpsightManager.Instance.CustomEvent(val, dict);
	}
}
