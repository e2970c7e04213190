// Stand-in for Unity's Screen: the device screen's size (2048x1536 unless the host calls Screen.SetResolution),
// dpi, orientation, full-screen flag and sleep timeout, kept as set. EngineHost.Reset restores the defaults.
namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public sealed class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        public static int width { get; private set; } = 2048;
        public static int height { get; private set; } = 1536;
        public static float dpi { get; set; } = 264f;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) => SetResolution(width, height, fullscreen);

        internal static void HostReset()
        {
            width = 2048; height = 1536; dpi = 264f; fullScreen = true;
            orientation = ScreenOrientation.LandscapeLeft; sleepTimeout = SleepTimeout.SystemSetting;
        }
    }
}
