// Stand-in for Unity's UnityEngine.Rendering namespace; the code only imports it.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1
    }
}
