// Stand-in for Unity's ColorUtility.ToHtmlStringRGBA: the colour as RRGGBBAA hex digits.
namespace UnityEngine
{
    public static class ColorUtility
    {
        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return $"{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}";
        }
    }
}
