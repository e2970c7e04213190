using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class to put checks into place to make sure all variables are satisfied before execution
/// </summary>
public static class CheckDependencies {

	/// <summary>
	/// Accepts params of objects, loops through all and returns true if none of them is null
	/// </summary>
	/// <returns><c>true</c>, if none is null, <c>false</c> otherwise.</returns>
	/// <param name="members">Members.</param>
	public static bool NoneNull (params object[] members) {
		foreach (var o in members) {
			if (o == null) {
				return false;
			}
		}
		return true;
	}
	
	public static bool HasDependencies<T>(params T[] dependencies)
	{
		foreach (T d in dependencies)
			if (d == null)
				return false;
		return true;
	}
	
	public static bool HasConditions(params bool[] conditions)
	{
		foreach (bool b in conditions)
			if (!b)
				return false;
		return true;
	}

	public static bool IsReady(Component component, Dictionary<string, object> dependencies)
	{
		return Check(component, DebugID.DEFAULT, dependencies);
	}

	public static bool IsReady(Component component, DebugID id, Dictionary<string, object> dependencies)
	{
		return Check(component, id, dependencies);
	}

	public static bool IsReady(Component component, params KeyValuePair<string, object>[] dependencies)
	{
		return IsReady(component, DebugID.DEFAULT, dependencies);
	}

	public static bool IsReady(Component component, DebugID id, params KeyValuePair<string, object>[] dependencies)
	{
		return Check(component, id, SetUpCheck(dependencies));
	}

	static bool Check(Component component, DebugID id, Dictionary<string, object> dependencies)
	{
		bool decision = true;

		// The report text is built but never logged or returned. Only the bool result reaches the
		// caller.
		string missing = string.Format("Checking Dependencies for <{0}>...\n", component);
		foreach (KeyValuePair<string, object> kvp in dependencies)
		{
			missing += string.Format("\n[{0}] > {1}", kvp.Key, kvp.Value == null ? "null" : kvp.Value.ToString());
			// Treats a value whose ToString is "null" as missing. This catches destroyed Unity
			// objects, whose == null check would otherwise pass when they are stored as object.
			if (kvp.Value == null || kvp.Value.ToString() == "null")
			{
				decision = false;
			}
		}

		return decision;
	}

	/// <summary>
	/// Duplicate keys make Dictionary.Add throw, so every dependency name must be unique.
	/// </summary>
	public static Dictionary<string, object> SetUpCheck(params KeyValuePair<string, object>[] members)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		foreach (var kvp in members)
		{
			dict.Add(kvp.Key, kvp.Value);
		}
		return dict;
	}
}
