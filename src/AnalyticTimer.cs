/*
 * Measures wall-clock durations of named events. StartTimer stores the current local time under a
 * name in a shared static dictionary. StopTimer subtracts that time from the stop time and reports
 * the span as a formatted string. It then removes the entry, so the same name can be started
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticTimer {
	
	/// <summary>
	/// TimeSpan custom format showing hours, minutes, seconds and tenths, so 65.3 seconds becomes
	/// "00:01:05.3"; whole days are not part of the string.
	/// </summary>
	static string timeFormat = @"hh\:mm\:ss\.f";
	
	static Dictionary<string, System.DateTime> timedEvents 
		= new Dictionary<string, System.DateTime>();
	
	/// <summary>
	/// Starts a timed event
	/// </summary>
	/// <param name="timerName">Timer name.</param>
	public static void StartTimer(string timerName) {
		// Starting a name that is already running only logs an error, and the first start time is
		// kept.
		if (!timedEvents.ContainsKey(timerName)) {
			timedEvents.Add(timerName, System.DateTime.Now);
		}
		else
			Debug.LogError("Tried to start an Analytic timer that was already running! ("
			 + timerName + ")");
	}
	
	/// <summary>
	/// Ends the timed event and sends its duration to analytics
	/// </summary>
	/// <param name="timerName">Timer name.</param>
	public static void StopTimer(string timerName) {
		if (timedEvents.ContainsKey(timerName)) {
			System.DateTime timerEnded = System.DateTime.Now;
			System.DateTime timerStarted = timedEvents[timerName];
			
			System.TimeSpan timeElapsed = timerEnded - timerStarted;

			string timeElapsedString = string.Format("{0:" + timeFormat + "}", timeElapsed);

			Analytics.KontagentDictionaryTracker("Funnel", timerName, timeElapsedString, "Timed_Events");
				
			DeleteTimer(timerName);
		}
		else
			Debug.LogError("Tried to stop an Analytic timer that had never been started! ("
			 + timerName + ")");
	}
	
	public static void DeleteTimer(string timerName) {
		if (timedEvents.ContainsKey(timerName)) {
			timedEvents.Remove(timerName);
		} else
			Debug.LogError("Tried to delete an Analytic timer that had never been started!");
	}
}
