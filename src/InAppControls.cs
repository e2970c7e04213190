/*
 * Debug controls bound to UI toggles. Start copies ConnectToCDN and ShowLogs from the config
 * singletons cached in Awake onto the toggles, and the toggle handlers write the new values back,
 * also showing or hiding the logs object. Start tolerates an unassigned CDNToggle, but OnToggleCDN
 * reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using static RuntimeTools;

public class InAppControls : MonoBehaviour
{
	public Toggle CDNToggle;
	public Toggle showLogsToggle;
	public GameObject logs;

	AssetBundlesConfig bundlesConfig;
	AppConfig appConfig;

	void Awake()
	{
		bundlesConfig = AssetBundlesConfig.Instance;
		appConfig = AppConfig.Instance;
	}
	void Start()
	{
		if (CDNToggle != null)
		{
			CDNToggle.isOn = bundlesConfig.ConnectToCDN;
		}
		showLogsToggle.isOn = appConfig.ShowLogs;
	}

	public void OnToggleCDN()
	{
		bundlesConfig.ConnectToCDN = CDNToggle.isOn;
		RDebug.Log(GetType().Name, "Set AssetBundlesConfig connectToCDN to ~> " + CDNToggle.isOn + ".");
	}

	public void OnToggleLogs()
	{
		RDebug.ResetLogPosition();

		appConfig.ShowLogs = showLogsToggle.isOn;
		logs.SetActive(showLogsToggle.isOn);
	}
	public void OnClearLogs()
	{
		RDebug.ClearLogs();
	}
}
