// Stand-in for Unity's SystemInfo: plain answers of an Android phone, settable by the host.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "Generic Android Phone";
        public static string operatingSystem { get; set; } = "Android OS 8.0.0 / API-26";
    }
}

namespace UnityEngine.iOS
{
    // Stand-in for Unity's iOS.DeviceGeneration: the iPhone model (only its type is used here).
    public enum DeviceGeneration { Unknown = 0 }
}
