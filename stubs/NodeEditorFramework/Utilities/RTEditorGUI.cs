// Stand-in for the Node Editor Framework's RTEditorGUI controls. There is no renderer here: each control
// returns the value it is given. Labels, styles and layout options are taken as plain objects (they
// are only drawn), so the controls do not depend on the IMGUI stand-in.
using System;

namespace NodeEditorFramework.Utilities
{
    public static class RTEditorGUI
    {
        public static void Label(object content, params object[] options)
        {
        }

        public static void Separator()
        {
        }

        public static void Space()
        {
        }

        public static void Space(float pixels)
        {
        }

        public static bool Toggle(bool toggle, object label)
        {
            return toggle;
        }

        public static string TextField(object label, string text)
        {
            return text;
        }

        public static string TextArea(string text, params object[] options)
        {
            return text;
        }

        public static int IntField(object label, int value)
        {
            return value;
        }

        public static float FloatField(object label, float value)
        {
            return value;
        }

        public static Enum EnumPopup(object label, Enum selected)
        {
            return selected;
        }
    }
}
