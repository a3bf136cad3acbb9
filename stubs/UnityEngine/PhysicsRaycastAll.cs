// Stand-in for Unity's Physics.RaycastAll: every enabled collider the ray crosses, in no set order.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
        {
            var hits = new List<RaycastHit>();
            foreach (var collider in Object.FindObjectsOfType<Collider>())
                if (collider.enabled && collider.Raycast(ray, out var hit, maxDistance))
                    hits.Add(hit);
            return hits.ToArray();
        }
    }
}
