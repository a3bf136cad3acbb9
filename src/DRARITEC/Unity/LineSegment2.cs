/*
 * Models a 2D segment as a start point plus the offset to its end. It stores a unit direction and
 * a length next to that offset, so End, Center, Point and Projection are simple sums and products.
 * Both constructors go through the Set overloads, which turn any segment no longer than Epsilon
 * into one with zero length and zero direction. Cross and the Intersection methods read those
 * stored values. An Intersection miss returns false and a point of float.MaxValue in both
 * coordinates.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity
{
    /// <summary>
    /// Line segment in 2d coordinate system.
    /// </summary>
    [Serializable]
    public class LineSegment2
    {
        [SerializeField]
        private Vector2 _bgn;
        [SerializeField]
        private Vector2 _vector; // Vector from start to end
        /// <summary>
        /// Unit vector along the segment, or zero for a collapsed segment.
        /// </summary>
        [SerializeField]
        private Vector2 _direction;
        /// <summary>
        /// Equals the magnitude of _vector when the segment is built from two points, and zero when
        /// it is collapsed.
        /// </summary>
        [SerializeField]
        private float _length;

        /// <summary>
        /// Segments at or below this length are treated as points; the intersection tests also use
        /// this value as slack on their parameter ranges.
        /// </summary>
        public const float Epsilon = 0.000001f;

        public Vector2 Bgn
        {
            get { return _bgn; }
        }

        public Vector2 End
        {
            get { return _bgn + _vector; }
        }

        public Vector2 Center
        {
            get { return _bgn + _vector * 0.5f; }
        }

        public float Length
        {
            get { return _length; }
        }

        public Vector2 Direction
        {
            get { return _direction; }
        }

        public Vector2 Vector
        {
            get { return _vector; }
        }

        public LineSegment2(Vector2 bgn, Vector2 direction, float length)
        {   
            Set(bgn, direction, length);
        }

        public LineSegment2(Vector2 bgn, Vector2 end)
        {
            Set(bgn, end);
        }
        
        /// <summary>
        /// Get point located on segment
        /// </summary>
        /// <param name="t">Position along the segment: 0 is the beginning, 1 is the end.</param>
        public Vector2 Point(float t)
        {
            return _bgn + _vector * t;
        }

        /// <summary>
        /// Calculates projection coefficient of specified point on the line. 
        /// </summary>
        public float Projection(Vector2 pt)
        {
            // Returns t such that Point(t) is the foot of the perpendicular from pt, without
            // clamping: for a segment from (0,0) to (4,0) and pt (2,3), the dot product is 2 and t
            // is 2 / 4 = 0.5. A zero-length segment returns 0.
            return _length > 0 ? Vector2.Dot(pt - Bgn, _direction) / _length : 0;
        }

        /// <summary>
        /// Positive if point lies on left, negative - on right side of line,
        /// zero - on line.
        /// </summary>
        public float Cross(Vector2 pt)
        {
            // Because _direction is a unit vector, this is the signed distance from the line: with
            // start (0,0), direction (1,0) and pt (0,2) the result is 2. A collapsed segment gives
            // 0 for every point.
            return (_direction.x * (pt.y - _bgn.y) - _direction.y * (pt.x - _bgn.x));
        }

        public bool Intersection(Vector3 linePt, Vector3 lineDir, out Vector2 intersection)
        {
            return LineSegment2.Intersection(this, linePt, lineDir, out intersection);
        }

        public bool Intersection(LineSegment2 s, out Vector2 intersection)
        {
            return LineSegment2.Intersection(this, s, out intersection);
        }

        /// <summary>
        /// Tests the segment against an unbounded line through linePt along lineDir, using only x
        /// and y of both Vector3 arguments; lineDir need not be a unit vector, since only the
        /// segment's own parameter is range-checked.
        /// </summary>
        public static bool Intersection(LineSegment2 s1, Vector3 linePt, Vector3 lineDir, out Vector2 intersection)
        {
            intersection = new Vector2(float.MaxValue, float.MaxValue);

            Vector2 bgn = s1.Bgn, end = s1.End;
            float xDif = end.x - bgn.x;
            float xDif2 = lineDir.x;
            float yDif1 = end.y - bgn.y;
            float yDif2 = lineDir.y;
            float xDif3 = bgn.x - linePt.x;
            float yDif3 = bgn.y - linePt.y;

            // ua divided by divider is the segment parameter of the crossing; the quotient is not
            // formed here, so the range checks run without dividing.
            float ua = yDif2 * xDif3 - xDif2 * yDif3;
            float divider = yDif1 * xDif2 - xDif * yDif2;

            // The check that ua / divider lies in [0, 1] is written separately for each sign of
            // divider, because multiplying through by a negative divider flips the inequalities.
            if (divider > 0)
            {
                if (ua < -Epsilon || ua > divider + Epsilon)
                    return false;
            }
            else
            {
                if (ua > Epsilon || ua < divider - Epsilon)
                    return false;
            }

            // A divider near zero means the line and segment are parallel or the segment is a
            // point, so there is no single crossing.
            if (Mathf.Approximately(divider, 0))
                return false;

            // For a segment from (0,0) to (2,0) and a line through (1,-1) along (0,1), ua is -1
            // and divider is -2, so the point is (0 + -1 * 2 / -2, 0) = (1, 0).
            intersection.x = bgn.x + ua * xDif / divider;
            intersection.y = bgn.y + ua * yDif1 / divider;
            return true;
        }

        /// <summary>
        /// Rejects first on axis-aligned bounding boxes, then requires both parameters, ua for s1
        /// and ub for s2, to lie in [0, 1] within epsilon, so segments that only touch at an
        /// endpoint still count as hits.
        /// </summary>
        public static bool Intersection(LineSegment2 s1, LineSegment2 s2, out Vector2 intersection)
        {
            intersection = new Vector2(float.MaxValue, float.MaxValue);
            const float epsilon = 0.000001f;

            Vector2 s1Bgn = s1.Bgn, s1End = s1.End;
            Vector2 s2Bgn = s2.Bgn, s2End = s2.End;
            float xDif1 = s1End.x - s1Bgn.x;
            // xDif2 and yDif2 run from s2's end to its start, the reverse of xDif1 and yDif1; the
            // bounds tests and the ua and ub formulas are written for that sign.
            float xDif2 = s2Bgn.x - s2End.x;
            float minX, maxX;
            if (xDif1 < 0)
            {
                minX = s1End.x;
                maxX = s1Bgn.x;
            }
            else
            {
                minX = s1Bgn.x;
                maxX = s1End.x;
            }
            // A positive xDif2 means s2 starts at its larger x, so s2's end is its minimum and is
            // compared against s1's maximum, and its start against s1's minimum.
            if (xDif2 > 0)
            {
                if (s2End.x > maxX + epsilon || s2Bgn.x < minX - epsilon)
                    return false;
            }
            else
            {
                if (s2Bgn.x > maxX + epsilon || s2End.x < minX - epsilon)
                    return false;
            }

            float minY, maxY;
            float yDif1 = s1End.y - s1Bgn.y;
            float yDif2 = s2Bgn.y - s2End.y;
            if (yDif1 < 0)
            {
                minY = s1End.y;
                maxY = s1Bgn.y;
            }
            else
            {
                minY = s1Bgn.y;
                maxY = s1End.y;
            }
            if (yDif2 > 0)
            {
                if (s2End.y > maxY + epsilon || s2Bgn.y < minY - epsilon)
                    return false;
            }
            else
            {
                if (s2Bgn.y > maxY + epsilon || s2End.y < minY - epsilon)
                    return false;
            }

            float xDif3 = s1Bgn.x - s2Bgn.x;
            float yDif3 = s1Bgn.y - s2Bgn.y;

            float ua = yDif2 * xDif3 - xDif2 * yDif3;
            float divider = yDif1 * xDif2 - xDif1 * yDif2;
            if (divider > 0)
            {
                if (ua < -epsilon || ua > divider + epsilon)
                    return false;
            }
            else
            {
                if (ua > epsilon || ua < divider - epsilon)
                    return false;
            }

            // ub is s2's parameter times divider and must pass the same sign-dependent range test
            // as ua.
            float ub = xDif1 * yDif3 - yDif1 * xDif3;
            if (divider > 0)
            {
                if (ub < -epsilon || ub > divider + epsilon)
                    return false;
            }
            else
            {
                if (ub > epsilon || ub < divider - epsilon)
                    return false;
            }

            if (Mathf.Approximately(divider, 0))
                return false;

            // The point is computed from s1 alone; the ub check has already confirmed it lies on
            // s2.
            intersection.x = s1Bgn.x + ua * xDif1 / divider;
            intersection.y = s1Bgn.y + ua * yDif1 / divider;
            return true;
        }

        public override string ToString()
        {
            return Bgn + "," + End;
        }

        /// <summary>
        /// Derives the offset, length and direction from two points; the two-point constructor uses
        /// it.
        /// </summary>
        private void Set(Vector2 bgn, Vector2 end)
        {
            _bgn = bgn;
            _vector = end - bgn;
            _length = _vector.magnitude;
            if (_length > Epsilon)
            {
                _direction = _vector / _length;
            }
            else
            {
                _direction = Vector3.zero;
                _length = 0;
            }
        }

        /// <summary>
        /// Takes Vector3 arguments, so z is dropped on assignment and Vector2 callers convert
        /// implicitly. The direction is stored as given and is not normalized, so Length matches
        /// the span of Vector only when a unit direction is passed. Any length at or below Epsilon,
        /// negative ones included, yields a zero segment.
        /// </summary>
        public void Set(Vector3 bgn, Vector3 direction, float length)
        {
            _bgn = bgn;
            _direction = direction;
            _length = length;
            if (_length <= Epsilon)
            {
                _direction = Vector3.zero;
                _length = 0;
            }
            // Computed after the collapse check, so a collapsed segment also gets a zero offset.
            _vector = _direction * _length;
        }
    }
}
