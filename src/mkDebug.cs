/*
 * Wraps Unity logging with a global switch and a per-category filter: messages pass only when
 * DebugConstants.DebugEnabled is true and all bits of their DebugID are set in
 * DebugConstants.AllowedDebug. LogERROR, LogWarning, LogEXCEPTION(string) and the short Log
 * overload forward to the main Log overload. That overload picks the Unity log call by LogType and
 * then runs an optional callback. A Conditional attribute removes a call when its symbol is not
 * defined where the call is made, so the #define here keeps this file's own calls to Log.
 */
#define DEBUG_LOG
using UnityEngine;
using System.Diagnostics;
using System;

public static class mkDebug 
{
    private static bool AppendDebugIDToLog = true;

    public static void LogERROR(string msg, Action callback = null, DebugID id = DebugID.ERROR)
    {
        mkDebug.Log(msg, id, LogType.Error, callback);
    }

    public static void LogWarning(string msg, Action callback = null, DebugID id = DebugID.WARNING)
    {
        mkDebug.Log(msg, id, LogType.Warning, callback);
    }

    public static void Log(string msg, LogType type = LogType.Log) // forwards to other
    {
        mkDebug.Log(msg, DebugID.DEFAULT, type);
    }

    [Conditional("DEBUG_LOG")]
    public static void Log(string msg, DebugID debugID, LogType type = LogType.Log, Action callback = null)
    {
        if (DebugConstants.DebugEnabled == true)
        {
            // The test passes when AllowedDebug contains every bit of debugID; for example,
            // AllowedDebug 0b0110 lets 0b0100 through but not 0b0101.
            if ((DebugConstants.AllowedDebug & debugID) == debugID)
            {
                switch (type)
                {
                case LogType.Warning:
                    if (AppendDebugIDToLog)
                        UnityEngine.Debug.LogWarning("" + debugID.ToString() + ": " + msg);
                    else
                        UnityEngine.Debug.LogWarning(msg);
                    break;
                case LogType.Error:
                // Exception is logged as an error, which is how LogEXCEPTION(string) messages
                // appear.
                case LogType.Exception:
                    if (AppendDebugIDToLog)
                        UnityEngine.Debug.LogError("" + debugID.ToString() + ": " + msg);
                    else
                        UnityEngine.Debug.LogError(msg);
                    break;
                default:
                    if (!AppendDebugIDToLog)
                        UnityEngine.Debug.Log(msg);
                    break;
                }

                // The callback runs only when the message passed both checks.
                if (callback != null)
                    callback();                
            }
        }
    }

	[Conditional("DEBUG_EXCEPTION")]
	public static void LogEXCEPTION(System.Exception msg, DebugID debugID = DebugID.DEFAULT)
    {
		if(DebugConstants.DebugEnabled == true)
		{
            if ((DebugConstants.AllowedDebug & debugID) == debugID)
                UnityEngine.Debug.LogException(msg);
		}
    }	
	
	[Conditional("DEBUG_EXCEPTION")]
	public static void LogEXCEPTION(string msg)
	{
		Log(msg, DebugID.EXCEPTION, UnityEngine.LogType.Exception);
	}
	
	public static void DrawRay(Vector3 start, Vector3 dir, DebugID debugID = DebugID.RAY)
	{
	}
	
	public static void DrawRay(Vector3 start, Vector3 dir, Color color)
	{
	}
	
	[Conditional("DEBUG_DRAWRAY")]
	public static void DrawRay(Vector3 start, Vector3 dir, Color color, DebugID debugID = DebugID.RAY)
	{
		if(DebugConstants.DebugEnabled == true)
		{
            if ((DebugConstants.AllowedDebug & debugID) == debugID)
                UnityEngine.Debug.DrawRay(start, dir, color);
		}
	}
}
