// Stand-in for Unity's UnityEngine.Time: the clock that EngineDriver advances frame by frame.
namespace UnityEngine
{
    public static partial class Time
    {
        /// <summary>
        /// smoothDeltaTime and fixedTime only mirror deltaTime and time, unlike Unity, which
        /// smooths the one and advances the other in fixedDeltaTime steps.
        /// </summary>
        private static float _timeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - LevelLoadTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get { return time; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static float LevelLoadTime { get; set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = LevelLoadTime = 0f;
            frameCount = 0;
            _timeScale = 1f;
        }
    }
}
