// Stand-in for Unity's UnityEngine.Screen: the size and density of a stand-in display, settable by tests
// and the host.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 320f;
    }
}
