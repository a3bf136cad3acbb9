// Stand-in for Unity's Camera.current and cullingMask. Nothing renders, so no camera is ever current.
namespace UnityEngine
{
    public partial class Camera
    {
        public static Camera current
        {
            get { return null; }
        }

        public int cullingMask { get; set; } = -1;
    }
}
