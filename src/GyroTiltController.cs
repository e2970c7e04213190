using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Watches the device tilt while switched on with ToggleGyro(true) and posts
/// NotificationNames.GyroState with {"isRotating": bool} whenever the tilt crosses tiltThreshold
/// (Input.acceleration.x, either side) or the gyro is switched on or off.
/// </summary>
public class GyroTiltController : MonoBehaviour
{
	public float tiltThreshold = 0.5f;

	bool gyroOn;
	bool isRotating;

	public void ToggleGyro(bool on)
	{
		gyroOn = on;
		isRotating = false;
		PostState();
	}

	void Update()
	{
		if (!gyroOn)
			return;

		bool rotating = Mathf.Abs(Input.acceleration.x) >= tiltThreshold;
		if (rotating != isRotating)
		{
			isRotating = rotating;
			PostState();
		}
	}

	void PostState()
	{
		NotificationCenter.Instance.PostEvent(NotificationNames.GyroState, this, new Dictionary<string, object> { { "isRotating", isRotating } });
	}
}
