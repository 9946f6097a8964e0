// Stand-in for UnityEngine.Time (engine): game time advanced by EngineHost by a fixed 1/60 s a frame, so runs
// repeat exactly; realtimeSinceStartup is the unscaled total of those frames, not the wall clock.
namespace UnityEngine
{
    public static partial class Time
    {
        internal const float FrameTime = 1f / 60f;

        internal static double _time, _unscaledTime, _fixedTime;
        internal static float _deltaTime;
        internal static int _frameCount;

        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static bool inFixedTimeStep { get; internal set; }

        public static float time => inFixedTimeStep ? (float)_fixedTime : (float)_time;
        public static float deltaTime => inFixedTimeStep ? fixedDeltaTime : _deltaTime;
        public static float realtimeSinceStartup => (float)_unscaledTime;
        public static int frameCount => _frameCount;

        internal static void Reset()
        {
            _time = _unscaledTime = _fixedTime = 0;
            _deltaTime = 0;
            _frameCount = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
            inFixedTimeStep = false;
        }
    }
}
