/*
 * Stores a meter's current and maximum values in public fields, exposed unchanged through the
 * IMeterable value properties.
 */
using UnityEngine;


public partial class BasicMeterData: MonoBehaviour, IMeterable
{
	public float CurrentVal;
	public float MaxVal;
		
	public float CurrentValue
	{
		get { return CurrentVal; }
		set { CurrentVal = value; }
	}
	public float MaxValue
	{
		get { return MaxVal; }
		set { MaxVal = value; }
	}
}
