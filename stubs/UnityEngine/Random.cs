// Stand-in for Unity's UnityEngine.Random: one seedable generator.
namespace UnityEngine
{
    public static partial class Random
    {
        private static System.Random _random = new System.Random();

        /// <summary>
        /// Each seed starts a new System.Random, so a given seed gives other numbers than the same
        /// seed in Unity, whose generator is a different algorithm.
        /// </summary>
        public static void InitState(int seed) { _random = new System.Random(seed); }

        /// <summary>Upper bound exclusive, as in Unity; an empty range gives min.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return _random.Next(min, max);
        }

        /// <summary>Both bounds inclusive.</summary>
        public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }

        public static float value { get { return (float)_random.NextDouble(); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                var angle = value * Mathf.PI * 2f;
                var radius = Mathf.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                var z = Range(-1f, 1f);
                var angle = value * Mathf.PI * 2f;
                var r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }

        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
