// Stand-in for the Unity engine: Time (scaled and unscaled clocks, fixed step), advanced by Host.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD, fixedD, fixedAccum;
        static float delta, unscaledDelta, pendingDelta, scale = 1f;
        static bool inFixed;

        public static float time { get { return (float)(inFixed ? fixedD : timeD); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float realtimeSinceStartup { get { return (float)unscaledD; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Unity's maximumDeltaTime is a settable property that also caps deltaTime. Here it is a
        /// constant that only limits how much scaled time a frame adds to the fixed-step
        /// accumulator.
        /// </summary>
        const float maximumDeltaTime = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }

        internal static void Reset()
        {
            timeD = unscaledD = fixedD = fixedAccum = 0;
            delta = unscaledDelta = pendingDelta = 0;
            scale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            inFixed = false;
        }

        internal static void BeginFrame(float dt) { frameCount++; pendingDelta = dt < 0 ? 0 : dt; }

        internal static void Advance()
        {
            unscaledDelta = pendingDelta;
            unscaledD += unscaledDelta;
            delta = unscaledDelta * scale;
            timeD += delta;
            fixedAccum += System.Math.Min(delta, maximumDeltaTime);
        }

        internal static bool NextFixedStep()
        {
            inFixed = fixedDeltaTime > 0 && fixedAccum + 1e-7 >= fixedDeltaTime;
            if (!inFixed) return false;
            fixedAccum -= fixedDeltaTime;
            fixedD += fixedDeltaTime;
            return true;
        }

        internal static void EndFixed() { inFixed = false; }
    }
}
