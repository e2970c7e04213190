/// <summary>
/// Global debug switches; AllowedDebug joins the listed DebugID values with bitwise OR into one
/// mask.
/// </summary>
public static class DebugConstants {

	public static bool DebugEnabled = true;
	public static bool LogCaptureEnabled = true;

	public static DebugID AllowedDebug = DebugID.DEFAULT | DebugID.WARNING | DebugID.ERROR | DebugID.EXCEPTION | DebugID.DEPENDENCYCHECK | DebugID.RAY | DebugID.TASKS | DebugID.QUICK;

}
