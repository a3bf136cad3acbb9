// Stand-in for Unity's immediate-mode UnityEngine.GL. Nothing is rendered: each Begin..End batch is
// recorded in Drawn (mode, colour, vertices, pixel matrix), cleared by EngineDriver.Reset.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class GL
    {
        public const int LINES = 1;
        public const int TRIANGLES = 4;

        public sealed class Batch
        {
            public int Mode;
            public Color Color;
            public bool PixelMatrix;
            public readonly List<Vector3> Vertices = new List<Vector3>();
        }

        /// <summary>Stand-in record of the batches drawn since the last Reset.</summary>
        public static readonly List<Batch> Drawn = new List<Batch>();

        private static readonly Stack<bool> _matrices = new Stack<bool>();
        private static bool _pixelMatrix;
        private static Batch _current;

        static GL()
        {
            EngineDriver.Resetting += () =>
            {
                Drawn.Clear();
                _matrices.Clear();
                _pixelMatrix = false;
                _current = null;
            };
        }

        public static void PushMatrix()
        {
            _matrices.Push(_pixelMatrix);
        }

        public static void PopMatrix()
        {
            _pixelMatrix = _matrices.Count > 0 && _matrices.Pop();
        }

        public static void LoadPixelMatrix()
        {
            _pixelMatrix = true;
        }

        public static void Begin(int mode)
        {
            _current = new Batch { Mode = mode, PixelMatrix = _pixelMatrix };
        }

        public static void Color(Color c)
        {
            // The last colour set inside a batch is kept for the whole batch, and a colour set
            // outside Begin..End is dropped; in Unity, each GL.Color call applies to the vertices
            // that follow it.
            if (_current != null)
                _current.Color = c;
        }

        public static void Vertex(Vector3 v)
        {
            _current?.Vertices.Add(v);
        }

        public static void End()
        {
            if (_current != null)
                Drawn.Add(_current);
            _current = null;
        }
    }
}
