// Stand-in for Unity's UnityEngine.Camera: a perspective projection over the stand-in Screen, for rays
// from screen points and screen points of world positions. Nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        private float TanHalfFov { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        private float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var x = (pos.x / Screen.width * 2f - 1f) * TanHalfFov * Aspect;
            var y = (pos.y / Screen.height * 2f - 1f) * TanHalfFov;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((p.x / (p.z * TanHalfFov * Aspect) + 1f) * 0.5f * Screen.width,
                (p.y / (p.z * TanHalfFov) + 1f) * 0.5f * Screen.height, p.z);
        }
    }
}
