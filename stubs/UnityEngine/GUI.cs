// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUILayoutOption): EngineHost calls OnGUI each
// frame; the labels' text is kept in GUI.Labels (the last frame's, in drawing order), nothing else is drawn, and no
// button is ever pressed, as when OnGUI runs without user input.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { }
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        // The text of the labels drawn in the last frame's OnGUI calls.
        public static readonly List<string> Labels = new List<string>();
        public static void Label(Rect position, string text) => Labels.Add(text);
        public static void Label(Rect position, string text, GUIStyle style) => Labels.Add(text);
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Labels.Add(text);
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
    }
}
