// Stand-in for Unity's UnityEngine.Transform: parent/children, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Root transforms differ from Unity in ordering: GetSiblingIndex reads their place in
    /// EngineDriver's root list, but SetSiblingIndex, and so SetAsFirstSibling and
    /// SetAsLastSibling, leave a root where it is, whereas Unity reorders root objects in the
    /// scene.
    /// </summary>
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public partial class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        protected internal Transform()
        {
        }

        internal List<Transform> Children { get { return _children; } }

        public bool hasChanged { get; set; }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value.normalized; hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)_parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { localPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)_parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // This multiplies the chain's local scales axis by axis and ignores rotation, while
            // Unity derives lossyScale from the world matrix. The two differ when a child is
            // rotated inside a non-uniformly scaled parent. For example, a child turned 90° about
            // z under a parent scaled (2,1,1) reads (2,1,1) here, though its world x axis is
            // stretched by only 1.
            get { return (object)_parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
                return (object)_parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while ((object)t._parent != null)
                    t = t._parent;
                return t;
            }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            // An index outside 0..childCount-1 throws List's ArgumentOutOfRangeException here,
            // whereas Unity throws a UnityException for an out-of-bounds child.
            return _children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if ((object)newParent == _parent)
                return;
            for (var t = newParent; (object)t != null; t = t._parent)
                if (t == this)
                {
                    Debug.LogError("Cannot make a transform a child of itself or of its children");
                    return;
                }

            var go = gameObject;
            var wasActive = go.activeInHierarchy;
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;

            if ((object)_parent != null)
                _parent._children.Remove(this);
            else
                EngineDriver.RemoveRoot(go);

            _parent = newParent;
            if ((object)newParent != null)
            {
                newParent._children.Add(this);
                if (!go.IsAsset && !newParent.gameObject.IsAsset)
                    go.SetScene(newParent.gameObject.SceneName);
            }
            else if (!go.IsAsset)
            {
                EngineDriver.AddRoot(go);
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                var parentScale = (object)newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }

            var isActive = go.activeInHierarchy;
            if (wasActive != isActive && !go.IsAsset)
                EngineDriver.PropagateActive(go, isActive);
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public void SetPositionAndRotation(Vector3 worldPosition, Quaternion worldRotation)
        {
            position = worldPosition;
            rotation = worldRotation;
        }

        public int GetSiblingIndex()
        {
            return (object)_parent == null ? EngineDriver.Roots().ToList().IndexOf(gameObject) : _parent._children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)_parent == null)
                return;
            _parent._children.Remove(this);
            _parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public bool IsChildOf(Transform other)
        {
            for (var t = this; (object)t != null; t = t._parent)
                if (t == other)
                    return true;
            return false;
        }

        public void DetachChildren()
        {
            foreach (var child in _children.ToList())
                child.SetParent(null, true);
        }

        /// <summary>Finds a descendant by a name or a path such as "Child/Grandchild".</summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                current = current._children.FirstOrDefault(c => c.gameObject.name == part);
                if ((object)current == null)
                    return null;
            }
            return current;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return localToWorldMatrix.MultiplyPoint3x4(p);
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            return TransformPoint(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return worldToLocalMatrix.MultiplyPoint3x4(p);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            return localToWorldMatrix.MultiplyVector(vector);
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            return worldToLocalMatrix.MultiplyVector(vector);
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var r = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
                localRotation = _localRotation * r;
            else
                rotation = r * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
                localRotation = _localRotation * Quaternion.AngleAxis(angle, axis);
            else
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            LookAt(target.position, worldUp);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f)
                rotation = Quaternion.LookRotation(direction, worldUp);
        }

        internal void CopyFrom(Transform other)
        {
            _localPosition = other._localPosition;
            _localRotation = other._localRotation;
            _localScale = other._localScale;
            _parent = other._parent;
            _children.AddRange(other._children);
            foreach (var child in _children)
                child._parent = this;
            if ((object)_parent != null)
                _parent._children[_parent._children.IndexOf(other)] = this;
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToList().GetEnumerator();
        }
    }
}
