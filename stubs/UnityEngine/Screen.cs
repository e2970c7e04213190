// Stand-in for Unity's Screen: the device screen's size, 2048x1536 unless the host calls Screen.SetResolution.
// EngineHost.Reset restores the default.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get; private set; } = 2048;
        public static int height { get; private set; } = 1536;

        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }

        internal static void HostReset() { width = 2048; height = 1536; }
    }
}
