using UnityEngine;

/// <summary>
/// The counting part of BasicMeterData (IMeterable). While counting, CurrentVal grows by one per
/// second, as TimedMeterData does at multiplier 1; CountToAddedPercentage adds that fraction of
/// MaxVal at once (0.25 of 8 adds 2). Stopping keeps the value reached.
/// </summary>
public partial class BasicMeterData
{
	bool counting;

	public void StartCounting()
	{
		counting = true;
	}

	public void StopCounting()
	{
		counting = false;
	}

	public void CountToAddedPercentage(float percentage)
	{
		CurrentVal += MaxVal * percentage;
	}

	void Update()
	{
		if (counting)
			CurrentVal += Time.deltaTime;
	}
}
