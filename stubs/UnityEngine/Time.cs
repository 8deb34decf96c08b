// Stand-in for Unity's Time (UnityEngine): the clock of the player loop. EngineLoop.Frame advances it:
// deltaTime is the frame's length scaled by timeScale; realtimeSinceStartup is not scaled.
namespace UnityEngine
{
    public static class Time
    {
        static double sTime, sRealtime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get { return (float)sTime; } }
        public static float realtimeSinceStartup { get { return (float)sRealtime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float frameLength)
        {
            unscaledDeltaTime = frameLength;
            deltaTime = frameLength * timeScale;
            sTime += deltaTime;
            sRealtime += frameLength;
            frameCount++;
        }

        internal static void Reset()
        {
            sTime = sRealtime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
