// Stand-in for Unity's Time: frame clock values; they advance only through EngineHost.Step (deterministic).
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, unscaledT, levelT;
        public static float time => (float)t;
        public static float deltaTime { get; internal set; }
        public static float unscaledTime => (float)unscaledT;
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeSinceLevelLoad => (float)levelT;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            t = unscaledT = levelT = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }
}
