/*
 * Serializable records holding a notification's title, message and date-time fields; nothing here
 * computes a date from them.
 */
using UnityEngine;

[System.Serializable]
public class DateTimeValues {
	public int day;
	public int month;
	public int year;
	public int hour;
	public int minute;
	public bool isDistFromNow;
	public int daysFromNow;
}

[System.Serializable]
public class NotificationInfo {
	public string title;
	public string message;
	public DateTimeValues dateToNotify;
}
