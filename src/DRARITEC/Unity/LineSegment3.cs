/*
 * Models a 3D segment as an origin plus the offset to its end, with a unit direction and a length
 * kept alongside, so End, Center and Point are simple sums. The two Set overloads are the only
 * writers. Both turn any segment of length at most 0.000001 into one with zero length and zero
 * direction, and Projection relies on that zero length to return 0.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity
{
    /// <summary>
    /// Line segment in 3d coordinate system.
    /// </summary>
    [Serializable]
    public class LineSegment3
    {
        [SerializeField]
        private Vector3 _origin;
        [SerializeField]
        private Vector3 _direction;
        [SerializeField]
        private Vector3 _vector;
        [SerializeField]
        private float _length;

        public Vector3 Bgn
        {
            get { return _origin; }
        }

        public Vector3 End
        {
            get { return _origin + _vector; }
        }

        public Vector3 Center
        {
            get { return _origin + _vector * 0.5f; }
        }

        public float Length
        {
            get { return _length; }
        }

        public Vector3 Direction
        {
            get { return _direction; }
        }

        public Vector3 Vector
        {
            get { return _vector; }
        }

        public LineSegment3(Vector3 origin, Vector3 direction, float length)
        {
            Set(origin, direction, length);
        }

        public LineSegment3(Vector3 bgn, Vector3 end)
        {
            Set(bgn, end);
        }
        
        /// <summary>
        /// Get point located on segment
        /// </summary>
        /// <param name="t">Position along the segment: 0 is the beginning, 1 is the end.</param>
        public Vector3 Point(float t)
        {
            return _origin + _vector * t;
        }

        /// <summary>
        /// Calculates projection coefficient of specified point on the line. 
        /// </summary>
        public float Projection(Vector3 pt)
        {
            // Gives the unclamped t for which Point(t) is nearest pt: for a segment from (0,0,0)
            // to (0,0,10) and pt (1,1,5), t is 5 / 10 = 0.5.
            return _length > 0 ? Vector3.Dot(pt - Bgn, _direction) / _length : 0;
        }

        public void Set(Vector3 bgn, Vector3 end)
        {
            _origin = bgn;
            _vector = end - bgn;
            _length = _vector.magnitude;
            if (_length > 0.000001f)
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
        /// The direction is not normalized, so Length describes the span of Vector only for a unit
        /// direction; negative or tiny lengths give a zero segment.
        /// </summary>
        public void Set(Vector3 origin, Vector3 direction, float length)
        {
            _origin = origin;
            _direction = direction;
            _length = length;
            if (_length <= 0.000001f)
            {
                _direction = Vector3.zero;
                _length = 0;
            }
            _vector = _direction * _length;
        }
    }
}
