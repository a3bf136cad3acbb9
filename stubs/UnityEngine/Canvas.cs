// Stand-in for Unity's UnityEngine.Canvas. Nothing is laid out or drawn, so ForceUpdateCanvases has no work.
namespace UnityEngine
{
    public partial class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
        }
    }
}
