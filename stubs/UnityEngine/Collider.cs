// Stand-in for Unity's UnityEngine.Collider, BoxCollider, SphereCollider and CapsuleCollider: shapes in
// the object's space that rays can hit. There is no collision response.
using System;

namespace UnityEngine
{
    public abstract partial class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!Hit(ray, out var distance) || distance > maxDistance)
                return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = this };
            return true;
        }

        internal abstract bool Hit(Ray ray, out float distance);

        internal float WorldRadius(float radius)
        {
            var scale = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
        }

        internal static bool SphereHit(Ray ray, Vector3 center, float radius, out float distance)
        {
            var oc = ray.origin - center;
            var b = Vector3.Dot(oc, ray.direction);
            var h = b * b - (Vector3.Dot(oc, oc) - radius * radius);
            distance = h < 0f ? -1f : -b - Mathf.Sqrt(h);
            return distance >= 0f;
        }
    }

    public partial class BoxCollider : Collider
    {
        [SerializeField] private Vector3 _center;
        [SerializeField] private Vector3 _size = Vector3.one;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public Vector3 size { get { return _size; } set { _size = value; } }

        internal override bool Hit(Ray ray, out float distance)
        {
            var o = transform.InverseTransformPoint(ray.origin) - _center;
            var d = transform.InverseTransformVector(ray.direction);
            float near = 0f, far = float.PositiveInfinity;
            for (var axis = 0; axis < 3; axis++)
            {
                var half = _size[axis] * 0.5f;
                if (Math.Abs(d[axis]) < 1e-9f)
                {
                    if (Math.Abs(o[axis]) > half)
                        near = float.PositiveInfinity;
                    continue;
                }
                var t1 = (-half - o[axis]) / d[axis];
                var t2 = (half - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public partial class SphereCollider : Collider
    {
        [SerializeField] private Vector3 _center;
        [SerializeField] private float _radius = 0.5f;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public float radius { get { return _radius; } set { _radius = value; } }

        internal override bool Hit(Ray ray, out float distance)
        {
            return SphereHit(ray, transform.TransformPoint(_center), WorldRadius(_radius), out distance);
        }
    }

    public partial class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 _center;
        [SerializeField] private float _radius = 0.5f;
        [SerializeField] private float _height = 2f;
        [SerializeField] private int _direction = 1;

        public Vector3 center { get { return _center; } set { _center = value; } }
        public float radius { get { return _radius; } set { _radius = value; } }
        public float height { get { return _height; } set { _height = value; } }
        public int direction { get { return _direction; } set { _direction = value; } }

        internal override bool Hit(Ray ray, out float distance)
        {
            var axis = Vector3.zero;
            axis[Mathf.Clamp(_direction, 0, 2)] = Mathf.Max(0f, _height * 0.5f - _radius);
            var a = transform.TransformPoint(_center + axis);
            var b = transform.TransformPoint(_center - axis);
            // The radius is scaled by the largest of all three scale axes. Unity scales a
            // capsule's radius only by the larger of the two axes across its direction, so a
            // capsule stretched along its direction is wider here than in Unity.
            var r = WorldRadius(_radius);
            distance = float.PositiveInfinity;
            if (SphereHit(ray, a, r, out var t))
                distance = t;
            if (SphereHit(ray, b, r, out t))
                distance = Math.Min(distance, t);
            var ba = b - a;
            var oa = ray.origin - a;
            var baba = Vector3.Dot(ba, ba);
            var bard = Vector3.Dot(ba, ray.direction);
            var baoa = Vector3.Dot(ba, oa);
            var k2 = baba - bard * bard;
            var k1 = baba * Vector3.Dot(ray.direction, oa) - baoa * bard;
            var k0 = baba * Vector3.Dot(oa, oa) - baoa * baoa - r * r * baba;
            var h = k1 * k1 - k2 * k0;
            if (baba > 1e-9f && k2 > 1e-9f && h >= 0f)
            {
                t = (-k1 - Mathf.Sqrt(h)) / k2;
                var y = baoa + t * bard;
                if (t >= 0f && y > 0f && y < baba)
                    distance = Math.Min(distance, t);
            }
            return !float.IsPositiveInfinity(distance);
        }
    }
}
