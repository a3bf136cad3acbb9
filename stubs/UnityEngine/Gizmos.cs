// Stand-in for Unity's UnityEngine.Gizmos. Nothing is rendered: each line is recorded in Drawn with the
// current colour, cleared by EngineDriver.Reset.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Gizmos
    {
        /// <summary>Stand-in record of the lines drawn since the last Reset.</summary>
        public static readonly List<DrawnLine> Drawn = new List<DrawnLine>();

        static Gizmos()
        {
            EngineDriver.Resetting += () => Drawn.Clear();
        }

        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Drawn.Add(new DrawnLine(from, to, color));
        }
    }
}
