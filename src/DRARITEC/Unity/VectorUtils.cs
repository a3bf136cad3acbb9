/*
 * Small vector helpers: linear mapping between two points, a vector built from an angle, triangle
 * area, and an equality test on direction only.
 */
using UnityEngine;

namespace DRARITEC.Unity
{
    public static class VectorUtils
    {
        public static Vector3 Linear(float v, float x1, float x2, Vector3 y1, Vector3 y2)
        {
            // Extrapolates outside [x1, x2]: with x1 10, x2 20 and v 15 the result is halfway from
            // y1 to y2, while v 30 gives y2 plus the same span again.
            return (y2 - y1) * (v - x1) / (x2 - x1) + y1;
        }

        public static Vector3 LinearClamp(float v, float x1, float x2, Vector3 y1, Vector3 y2)
        {
            return (y2 - y1) * Mathf.Clamp01((v - x1) / (x2 - x1)) + y1;
        }

        public static Vector2 MakeByAngle(float angle, float magnitude = 1f)
        {
            // angle is in radians, as Mathf.Cos and Mathf.Sin expect.
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * magnitude;
        }

        public static float TriangleArea(Vector2 pt1, Vector2 pt2, Vector2 pt3)
        {
            var a = (pt2 - pt1).magnitude;
            var b = (pt3 - pt2).magnitude;
            var c = (pt1 - pt3).magnitude;
            var p = (a + b + c) * 0.5f;

            // Heron's formula: sides 3, 4 and 5 give p 6 and sqrt(6 * 3 * 2 * 1) = 6.
            return Mathf.Sqrt(p * (p - a) * (p - b) * (p - c));
        }

        public const float VectorEqualityEpsilon = 0.001f;

        public static bool Equals(Vector3 v, Vector3 other, float epsilon)
        {
            // Compares directions only and ignores magnitudes; a zero vector normalizes to zero
            // and gives false. The default 0.001 allows about 2.6 degrees between the two vectors.
            return Vector3.Dot(v.normalized, other.normalized)  >= 1-epsilon;
        }

        public static bool Equals(Vector3 v, Vector3 other)
        {
            return Equals(v, other, VectorEqualityEpsilon);
        }
    }
}
