using UnityEngine;
using System;

/// <summary>
/// Countdown (prefab Prefabs/PetVet/Timer) shown on a tool while a timed unlock lasts. The
/// duration is in hours, as Reward stores it; -1 is a permanent unlock, which shows no countdown.
/// At zero the timer removes itself.
/// </summary>
public class Timer : MonoBehaviour
{
	public UILabel timeLabel;

	DateTime endTime;
	bool running = false;

	public void SetTimer(DateTime start, float durationHours)
	{
		if (durationHours < 0f)
		{
			Destroy(gameObject);
			return;
		}
		endTime = start.AddHours(durationHours);
		running = true;
		Update();
	}

	void Update()
	{
		if (!running) return;

		TimeSpan left = endTime - DateTime.Now;
		if (left <= TimeSpan.Zero)
		{
			left = TimeSpan.Zero;
			running = false;
			Destroy(gameObject);
		}
		timeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}
}
