// Stand-in for Unity's Debug.DrawRay: recorded as a line from the start along the direction.
namespace UnityEngine
{
    public static partial class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
            DrawnLines.Add(new DrawnLine(start, start + dir, Color.white));
        }
    }
}
