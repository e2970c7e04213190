// Stand-in for the remote web-cam plug-in's RemoteWebCamDevice: one camera of WebCamTexture.devices that can be
// streamed; streaming plays the camera through a WebCamTexture of the asked size and rate.
using UnityEngine;

public class RemoteWebCamDevice
{
	readonly WebCamDevice device;
	public WebCamTexture texture { get; private set; }

	public RemoteWebCamDevice(WebCamDevice device) { this.device = device; }

	public string name { get { return device.name; } }

	public void StartStream(int width, int height, int fps)
	{
		StopStream();
		texture = new WebCamTexture(device.name, width, height, fps);
		texture.Play();
	}

	public void StopStream()
	{
		if (texture != null) texture.Stop();
		texture = null;
	}
}
