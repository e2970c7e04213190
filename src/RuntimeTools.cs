using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Linq;
using SevenZip;
using SevenZip.Compression;
using SevenZip.Compression.RangeCoder;

/// <summary>
/// Simple Debug/Log tailored for UI.
/// Usage :
/// RDebug.Log("LogTag", "Message");
/// </summary>
public class RuntimeTools : MonoBehaviour
{
   public static class RDebug
   {
      #region Properties
      private const string OBJ_TAG = "RuntimeLog";
      private const int logLimit = 200; // set to 200 lines.

      private static float startingContentWidth = 1000;
      private static float startingContentHeight = 600;
      private static float maximumContentHeight = 2000f;
      private static float paddingLeft = 20f;
      private static float paddingTop = 20f;

      private static UnityEngine.UI.Text _logContents = null;
      /// <summary>
      /// Looked up by tag on first access only, then cached for every later call.
      /// </summary>
      public static UnityEngine.UI.Text LogContents // Lazy initialization for LogContents
      {
         get
         {
            if (_logContents == null) // if _logContents is null, set _logContents to Text component of GameObject with tag RuntimeLog.
            {
               GameObject obj = GameObject.FindGameObjectWithTag(OBJ_TAG);
               if (obj == null)
               {
                  Debug.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name + ": No GameObject found with tag ~> RuntimeLog.");
                  return null;
               }
               _logContents = obj.GetComponent<UnityEngine.UI.Text>();
               Log(MethodBase.GetCurrentMethod().DeclaringType.Name, "Log Contents set.");
            }
            return _logContents;
         }
      }
      private static List<String> logs = new List<string>(); // Contains the list of log messages
      #endregion

      #region Public Methods
      /// <summary>
      /// logTag is not written out. Only the severity prefix and the message reach the panel.
      /// </summary>
      public static void Log(string logTag, string message)
      {
         AppLog("Info: " + message);
      }
      public static void LogWarning(string logTag, string message)
      {
         AppLog("Warning: " + message);
      }
      public static void LogError(string logTag, string message)
      {
         AppLog("Error: " + message);
      }
      public static void GetPDP() // Prints out Persistent Data Path.
      {
         Log(MethodBase.GetCurrentMethod().DeclaringType.Name, Application.persistentDataPath);
      }
      public static void GetSAP() // Prints out Streaming Assets Path.
      {
         Log(MethodBase.GetCurrentMethod().DeclaringType.Name, Application.streamingAssetsPath);
      }
      public static void GetTCP() // Prints out Temporary Cache Path.
      {
         Log(MethodBase.GetCurrentMethod().DeclaringType.Name, Application.temporaryCachePath);
      }
      /// <summary>
      /// Restores the starting sizes: the text is 980x580 after padding and the parent is 1000x600.
      /// Clears the list so the next AppLog rebuilds from empty.
      /// </summary>
      public static void ClearLogs() // Resets logs content. FOR LIVE ONLY.
      {
         // Content must be empty in the editor scene because the preferredHeight/width is unmutable unless its a Play Scene.
         LogContents.text = string.Empty;
         LogContents.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(startingContentWidth - paddingLeft, startingContentHeight - paddingTop);
         LogContents.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(startingContentWidth, startingContentHeight);
         logs.Clear();
         ResetLogPosition();
      }
      public static void ResetLogPosition() // Resets the Log position to 0,0,0
      {
         LogContents.transform.parent.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
      }
      #endregion
      #region Private Methods
      private static void AppLog(string message)
      {
         if (LogContents == null)
         {
            return;
         }
         // At most one old entry is dropped per call. preferredHeight here is still from the
         // previous text, so an overflow shrinks the log by one line per new message.
         if (logs.Count + 1 > logLimit || LogContents.preferredHeight > maximumContentHeight)
         { // If more than the logLimit; or the perferred height exceeds the maximum content height, remove the topmost most entry.
            logs.RemoveAt(0);
         }
         logs.Add(message); // Add log messages.

         // The whole text is rebuilt on every call, so the cost grows with the entry count, up to
         // 200.
         StringBuilder text = new StringBuilder();
         for (int i = 0; i < logs.Count; i++)
         {
            text.Append(logs[i]);
            text.Append(Environment.NewLine); // Append the next line at the end of the last line.
         }

         // Taken before the text changes, so the shift below equals the height this message added.
         var lastPreferredHeight = LogContents.preferredHeight;

         LogContents.text = text.ToString(); //Change Text

         // The threshold is 0.6 * 600 = 360 units of content height.
         if (LogContents.preferredHeight > (startingContentHeight * 0.6f)) //If content height exceeds 60%, move the log down.
         {
            var transTarg = LogContents.transform.parent.GetComponent<RectTransform>();
            transTarg.localPosition += new Vector3(0, (LogContents.preferredHeight - lastPreferredHeight), 0);
         }

         // The size only follows the content between 600 and 2000. Below that it keeps the
         // starting size, and above it keeps the last size set.
         if (LogContents.preferredHeight < maximumContentHeight && LogContents.preferredHeight > startingContentHeight)
         { // If the new logEntry is within the minimum and maxmimum height, update the height.
            LogContents.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(startingContentWidth - paddingLeft, LogContents.preferredHeight);
            LogContents.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(startingContentWidth, LogContents.preferredHeight);
         }
      }
      #endregion
   }
}
