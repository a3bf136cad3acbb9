// Stand-in for more of Unity's immediate-mode GUI (GUI.changed, GUILayout groups, buttons and sizing
// options, GUIContent tooltips, GUIStyle alignment, TextAnchor). There is no GUI pass: groups draw
// nothing but are counted while open, a button is pressed only when a test names it, and GUI.changed
// stays false unless set.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool changed { get; set; }
    }

    public static partial class GUILayout
    {
        /// <summary>The text of the button that the next draw of it presses, once; set by a test.</summary>
        public static string PressedButton { get; set; }

        /// <summary>Groups begun and not yet ended.</summary>
        public static int OpenGroups { get; private set; }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
            OpenGroups++;
        }

        public static void EndVertical()
        {
            OpenGroups--;
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
            OpenGroups++;
        }

        public static void EndHorizontal()
        {
            OpenGroups--;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            if (text != PressedButton)
                return false;
            PressedButton = null;
            return true;
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void Space(float pixels)
        {
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption MinWidth(float minWidth)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption MinHeight(float minHeight)
        {
            return new GUILayoutOption();
        }
    }

    public partial class GUIContent
    {
        public GUIContent(string text, string tooltip) : this(text)
        {
            this.tooltip = tooltip;
        }

        public string tooltip { get; set; }
    }

    public partial class GUIStyle
    {
        public TextAnchor alignment { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}
