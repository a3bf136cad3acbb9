// Stand-in for Unity's Debug.DrawLine. Nothing is rendered: each line is recorded in DrawnLines, cleared
// by EngineDriver.Reset.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Debug
    {
        /// <summary>Stand-in record of the lines drawn since the last Reset.</summary>
        public static readonly List<DrawnLine> DrawnLines = new List<DrawnLine>();

        static Debug()
        {
            EngineDriver.Resetting += () => DrawnLines.Clear();
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
        {
            DrawnLines.Add(new DrawnLine(start, end, color));
        }
    }

    /// <summary>The stand-in's record of one debug or gizmo line.</summary>
    public struct DrawnLine
    {
        public readonly Vector3 Start;
        public readonly Vector3 End;
        public readonly Color Color;

        public DrawnLine(Vector3 start, Vector3 end, Color color)
        {
            Start = start;
            End = end;
            Color = color;
        }
    }
}
