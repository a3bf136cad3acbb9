// Stand-in for Unity's immediate-mode UnityEngine.GUILayout, GUILayoutOption, GUIContent and GUIStyle.
// There is no GUI pass: controls draw nothing and give back their input.
namespace UnityEngine
{
    public static partial class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
        }
    }

    public sealed partial class GUILayoutOption
    {
    }

    public partial class GUIContent
    {
        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }

    public partial class GUIStyle
    {
    }
}
