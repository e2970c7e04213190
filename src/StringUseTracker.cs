/*
 * Keeps a list of strings not yet used and moves each one to removedStrings when StringUsed
 * reports it. Every factory builds a string list and ends in Init(List<string>), which copies that
 * list. ToString prints the strings still unused.
 */
using System;
using System.Collections.Generic;

public class StringUseTracker : UnityEngine.Object
{
	public List<string> stringsToTrack;
	public List<string> removedStrings;
	
	public string trackerName;
	
	private string FilePath = UnityEngine.Application.persistentDataPath + "/";
	
	public static StringUseTracker InitByKeys<T>(Dictionary<string, T> dict, string trackingName = "StringTracker")
	{
		List<string> strs = new List<string>();
		foreach (KeyValuePair<string, T> pair in dict)
			strs.Add(pair.Key);
		
		return Init(strs, trackingName);
	}

	public static StringUseTracker InitByValues<T>(Dictionary<T, string> dict, string trackingName = "StringTracker")
	{
		List<string> strs = new List<string>();
		foreach (KeyValuePair<T, string> pair in dict)
			strs.Add(pair.Value);

		return Init(strs, trackingName);
	}

	/// <summary>
	/// Each item must be a UnityEngine.Object; otherwise the as-cast yields null and reading its
	/// name throws.
	/// </summary>
	public static StringUseTracker Init<T>(List<T> objs, string trackingName = "StringTracker")
	{
		List<string> strs = new List<string>();
		for (int i = 0; i < objs.Count; i++)
			strs.Add((objs[i] as UnityEngine.Object).name);

		return Init(strs, trackingName);
	}

	public static StringUseTracker Init(List<string> strs, string trackingName = "StringTracker")
	{
		StringUseTracker tracker = new StringUseTracker();
		tracker.stringsToTrack = new List<string>(strs);
		// Spaces become underscores, so "Item Names" is stored as "Item_Names".
		tracker.trackerName = trackingName.Replace(" ", "_");
		tracker.removedStrings = new List<string>();
		
		tracker.UpdateFileContents();
		
		return tracker;
	}
	
	/// <summary>
	/// A string already removed is ignored silently, and an unknown one only logs a warning.
	/// List.Remove drops only the first copy, so a string listed twice stays listed once after it
	/// is used.
	/// </summary>
	public void StringUsed(string str)
	{
		if (removedStrings.Contains(str))
			return;

		if (!stringsToTrack.Contains(str))
		{
			UnityEngine.Debug.LogWarning("StringUseTracker (" + trackerName +") was told that String " + str + " was used, but had no reference to it");
			return;
		}
		
		stringsToTrack.Remove(str);
		removedStrings.Add(str);

		UpdateFileContents();
	}
	
	public override string ToString()
	{
		string tempStr = trackerName + ":\n\n";
		for (int i = 0; i < stringsToTrack.Count; i++)
			tempStr += "- " + stringsToTrack[i] + "\n";
		
		return tempStr;
	}
	
	public void UpdateFileContents()
	{
	}
}
