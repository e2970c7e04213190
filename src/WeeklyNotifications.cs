/*
 * Schedules reminders one, three and seven days from now, plus one for the coming Saturday,
 * passing each date with a title and message key to a method the caller supplies. The strings are
 * localization keys, not translated text, and every date keeps the current time of day.
 */
using UnityEngine;
using System;
using Assets.ScriptsLean.Localization;

// Used to schedule notifications for end of day and week.
public class WeeklyNotifications : MonoBehaviour
{
	static string ThreeDayTitle = "LOC_KEY_Notification_3DayTitle";
	static string ThreeDayMsg = "LOC_KEY_Notification_3DayMessage";

	static string NextDayTitle = "LOC_KEY_Notification_NextDayTitle";
	static string NextDayMsg = "LOC_KEY_Notification_NextDayMessage";

	static string SevenDayTitle = "LOC_KEY_Notification_7DayTitle";
	static string SevenDayMsg = "LOC_KEY_Notification_7DayMessage";

	static string SaturdayTitle = "LOC_KEY_Notification_SaturdayTitle";
	static string SaturdayMsg = "LOC_KEY_Notification_SaturdayMessage";

	public void ScheduleWeeklyNotifications(Action<DateTime,string,string> ScheduleMethod)
	{
		DateTime tomorrow = DateTime.Now.AddDays (1);
        DateTime threeDaysFromNow = DateTime.Now.AddDays(3);
        DateTime weekFromNow = DateTime.Now.AddDays (7);
		ScheduleMethod (tomorrow, NextDayTitle, NextDayMsg );
        ScheduleMethod(threeDaysFromNow, ThreeDayTitle, ThreeDayMsg);
        ScheduleMethod (weekFromNow, SevenDayTitle, SevenDayMsg );

		// Schedule for upcoming Saturday, but only if today is not Saturday
		int daysLeft = -1;
		// daysLeft counts the days to the next Saturday, so Wednesday gives 3. Friday gives -1, so
		// no Saturday reminder is sent. Saturday gives 7, the same date as the seven-day reminder.
		switch( DateTime.Now.DayOfWeek )
		{
		case DayOfWeek.Sunday:
			daysLeft = 6;
			break;
		case DayOfWeek.Monday:
			daysLeft = 5;
			break;
		case DayOfWeek.Tuesday:
			daysLeft = 4;
			break;
		case DayOfWeek.Wednesday:
			daysLeft = 3;
			break;
		case DayOfWeek.Thursday:
			daysLeft = 2;
			break;
		case DayOfWeek.Friday:
			daysLeft = -1;
			break;
		case DayOfWeek.Saturday:
			daysLeft = 7;
			break;
		}

		if ( daysLeft > 0 )
		{
			DateTime inDays = DateTime.Now.AddDays (daysLeft);
			ScheduleMethod (inDays, SaturdayTitle, SaturdayMsg);
		}
	}
}
