// Stand-in for Unity's UnityEngine.Input: keys, mouse and touches that tests and the host set through
// the stand-in's own SetKey and the mousePosition and touches setters. A press made between frames shows
// in GetKeyDown during the next frame only; one made inside a frame, during that frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        Home = 278,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public partial struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> _downFrame = new Dictionary<KeyCode, int>();

        static Input()
        {
            EngineDriver.Resetting += () =>
            {
                _held.Clear();
                _downFrame.Clear();
                mousePosition = Vector3.zero;
                touches = new Touch[0];
            };
        }

        public static Vector3 mousePosition { get; set; }

        /// <summary>The touches of the current frame; a stand-in setting.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];

        public static bool anyKey { get { return _held.Count > 0; } }

        /// <summary>Stand-in setting: presses or releases a key (mouse buttons are Mouse0..Mouse2).</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed == _held.Contains(key))
                return;
            if (!pressed)
            {
                _held.Remove(key);
                return;
            }
            _held.Add(key);
            _downFrame[key] = EngineDriver.InFrame ? Time.frameCount : Time.frameCount + 1;
        }

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _downFrame.TryGetValue(key, out var frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }
    }
}
