// Stands in for Unity's Time: the runner's clock (Engine.Step advances it by Engine.FixedDelta a frame).
namespace UnityEngine
{
    public static class Time
    {
        // Summed in double so that n frames of 1/60 s read as n/60 s.
        internal static double scaledClock, unscaledClock;
        public static float time { get { return (float)scaledClock; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get { return (float)unscaledClock; } }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
