// Stand-in for Unity's Canvas.worldCamera: the camera a world-space canvas faces (nothing is drawn).
namespace UnityEngine
{
    public partial class Canvas
    {
        public Camera worldCamera { get; set; }
    }
}
