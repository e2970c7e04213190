/*
 * Wraps each webcam present at construction in a RemoteWebCamDevice and starts or stops their
 * streams by device name; cameras attached later are not picked up.
 */
using UnityEngine;
using System.Collections.Generic;

public class WebCamStreamer {

	List<RemoteWebCamDevice> devices = new List<RemoteWebCamDevice>();

	public WebCamStreamer() {
		foreach(WebCamDevice device in WebCamTexture.devices) {
			devices.Add(new RemoteWebCamDevice(device));
		}
	}

	public RemoteWebCamDevice[] Devices {
		get {
			return devices.ToArray();
		}
	}

	/// <summary>
	/// Returns the first device with a matching name, or null; StartStream then reports false and
	/// StopStream does nothing.
	/// </summary>
	RemoteWebCamDevice GetDevice(string deviceName) {
		foreach(RemoteWebCamDevice device in devices) {
			if(device.name == deviceName) {
				return device;
			}
		}
		return null;
	}

	public bool StartStream(string deviceName, int width, int height, int fps) {
		RemoteWebCamDevice device = GetDevice(deviceName);
		if(device == null) {
			return false;
		}
		device.StartStream(width, height, fps);
		return true;
	}

	public void StopStream(string deviceName) {
		RemoteWebCamDevice device = GetDevice(deviceName);
		if(device == null) {
			return;
		}
		device.StopStream();
	}

	/// <summary>
	/// Calls StopStream on every wrapped device, started or not.
	/// </summary>
	public void OnDisconnect() {
		foreach(RemoteWebCamDevice device in devices) {
			device.StopStream();
		}
	}

}
