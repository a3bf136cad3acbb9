// Stand-in for Unity's UnityEngine.QualitySettings: the project's quality levels with their antialiasing,
// and the current level. Settable by tests and the host.
namespace UnityEngine
{
    public static partial class QualitySettings
    {
        private static int _level = 2;

        public static string[] names { get; set; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        /// <summary>Stand-in setting: the antialiasing sample count of each level.</summary>
        public static int[] LevelAntiAliasing { get; set; } = { 0, 0, 0, 2, 4, 4 };

        public static int antiAliasing
        {
            get { return LevelAntiAliasing[_level]; }
            set { LevelAntiAliasing[_level] = value; }
        }

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            if (index >= 0 && index < names.Length)
                _level = index;
        }
    }
}
