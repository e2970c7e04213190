// Stand-in for NGUI's RealTime: time that ignores Time.timeScale (Unity's unscaled clock).
using UnityEngine;

public static class RealTime
{
    public static float time => Time.unscaledTime;
    public static float deltaTime => Time.unscaledDeltaTime;
}
