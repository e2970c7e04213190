// Stand-in for Unity's Time: frame clock values; they advance only through EngineHost.Step (deterministic).
namespace UnityEngine
{
    public static class Time
    {
        internal static double t, unscaledT, levelT, fixedT;
        public static float time => (float)t;
        public static float deltaTime { get; internal set; }
        public static float unscaledTime => (float)unscaledT;
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup => (float)unscaledT;
        public static float timeSinceLevelLoad => (float)levelT;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static bool inFixedTimeStep { get; internal set; }

        internal static void Reset()
        {
            t = unscaledT = levelT = fixedT = 0;
            deltaTime = unscaledDeltaTime = smoothDeltaTime = 0f;
            timeScale = 1f; fixedDeltaTime = 0.02f; maximumDeltaTime = 1f / 3f; frameCount = 0; inFixedTimeStep = false;
        }
    }
}
