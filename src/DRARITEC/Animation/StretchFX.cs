/*
 * Stretches, rotates and positions its object so that a chosen segment of its geometry spans the
 * transforms in MountObjects[0] and MountObjects[1]. Start caches that segment from the original
 * scale, and each LateUpdate passes the mount positions to Stretch. Stretch derives a per-axis
 * scale, a rotation aligning the segment with the mount-to-mount vector, and a position that puts
 * the begin point on the first mount. The IMountableFX index methods skip entries flagged
 * UserDefined, so the indices FXContainer passes count only the other entries. ViewDir sets the
 * roll around the segment and can follow the rendering camera.
 */
using System;
using UnityEngine;

namespace DRARITEC.Animation
{
	// Stretch geometry along segment between points PointBgn and PointEnd (specified in normalized local space)
	public class StretchFX: MonoBehaviour, IMountableFX
	{
		[Serializable]
		public class MountObject
		{
			public Transform Object;
			public bool			UserDefined;
		}

		public Vector3		PointBgn;
		public Vector3		PointEnd;
		public Vector3		StretchDir = new Vector3(1, 0, 0);
		public bool			AutoStretchDir;
		public Vector3		ViewDir = new Vector3(0, 0, 1);
		public bool			ViewDirByCamera;
		public MountObject[]	MountObjects = new MountObject[2] { new MountObject(), new MountObject() };

		private Vector3		_bgn;
		private Vector3		_end;
		private Vector3		_segmentDir;
		private float		_segmentLen;
		private Vector3		_origScale;
		private Vector3		_stretchDir;

		public int	MountPointsCount
		{
			get
			{
				int count = 0;
				foreach (var mountObject in MountObjects)
				{
					if (!mountObject.UserDefined) {count++;}
				}
				return count;
			}
		}

		/// <summary>
		/// idx is decremented only for entries that are not user-defined, so it reaches -1 at the
		/// idx-th such entry. For example, with flags [true, false] and idx 0, the first entry
		/// leaves idx at 0 and the second brings it to -1 and is assigned. An idx still at 0 or
		/// above after the loop means there were too few entries.
		/// </summary>
		public void SetMountPoint(int idx, Transform obj)
		{
			foreach (var mountObject in MountObjects)
			{
				if (!mountObject.UserDefined) {idx--;}
				if (idx == -1)
				{
					mountObject.Object = obj;
					break;
				}
			}
			if (idx >= 0) {throw new ArgumentOutOfRangeException("Index of mount points for '" + gameObject.name + "' is out of range");}
		}

		public Transform	GetMountPoint(int idx)
		{
			foreach (var mountObject in MountObjects)
			{
				if (!mountObject.UserDefined) {idx--;}
				if (idx == -1) {return mountObject.Object;}
			}
			throw new ArgumentOutOfRangeException("Index of mount points for '" + gameObject.name + "' is out of range");
		}

		void Start()
		{
			_origScale = transform.localScale;
			// The points are given in normalized local space, so scaling by the original scale
			// gives the real segment. For example, PointEnd (0.5,0,0) with scale (4,1,1) gives
			// (2,0,0).
			_bgn = Vector3.Scale(PointBgn, _origScale);
			_end = Vector3.Scale(PointEnd, _origScale);
			_segmentDir = (_end - _bgn).normalized;
			_segmentLen = (_end - _bgn).magnitude;
			_stretchDir =  AutoStretchDir ? _segmentDir : StretchDir.normalized;
		}

		void	OnRenderObject()
		{
			// Takes the forward direction of the camera currently rendering, but only when its
			// culling mask includes this object's layer; with several such cameras, the last one
			// to render wins.
			if (ViewDirByCamera && Camera.current != null && (Camera.current.cullingMask & (1 << gameObject.layer)) != 0) {
				ViewDir = Camera.current.transform.forward;
			}
		}

		void LateUpdate()
		{
			// Only the first two entries drive the stretch, regardless of UserDefined, and nothing
			// moves until both are set.
			Transform from = MountObjects[0].Object;
			Transform to = MountObjects[1].Object;
			if (from != null && to != null) {
				Stretch(from.position, to.position);
			}
		}

		void	Stretch(Vector3 from, Vector3 to)
		{
			var axisDelta = to - from;
			var axisOrig = _segmentDir * _segmentLen;
			var cosAngle = Vector3.Dot(_segmentDir, _stretchDir);
			var axisDeltaLen2 = axisDelta.sqrMagnitude;
			var segmentLen = _segmentLen;
			var segmentLen2 = segmentLen * segmentLen;
			// Finds the distance t to extend along _stretchDir so that the segment's length equals
			// the mount distance D: from |L·s + t·d|² = D², t = sqrt(D² − L²(1 − c²)) − L·c. For
			// example, L = 2, c = 1 and D = 5 give t = 3, a length of 5. A negative root term is
			// clamped to 0.
			var segmentStretch = segmentLen2 * (cosAngle * cosAngle - 1.0f) + axisDeltaLen2;
			var deltaStretch = _stretchDir * (Mathf.Sqrt(Mathf.Max(segmentStretch, 0)) - segmentLen * cosAngle);

			var stretch = axisOrig + deltaStretch;
			// Scale on each axis is the ratio of the stretched to the original segment; axes where
			// the segment has no extent keep scale 1.
			var scale = new Vector3(
				Mathf.Abs(axisOrig.x) > Mathf.Epsilon ? stretch.x / axisOrig.x : 1,
				Mathf.Abs(axisOrig.y) > Mathf.Epsilon ? stretch.y / axisOrig.y : 1,
				Mathf.Abs(axisOrig.z) > Mathf.Epsilon ? stretch.z / axisOrig.z : 1);

			var rX = Vector3.Cross(stretch, Vector3.Cross(Vector3.up, stretch).normalized);

			// rotG2L takes the stretched segment to the forward axis, with rX as the up reference.
			// rotL2W takes forward to the mount vector, with its cross product with ViewDir as up.
			// Together they turn the stretched segment toward the second mount.
			var rotG2L = Quaternion.Inverse(Quaternion.LookRotation(stretch, rX));
			var rotL2W = Quaternion.LookRotation(axisDelta, Vector3.Cross(axisDelta, ViewDir).normalized);

			transform.rotation = rotL2W * rotG2L;
			// Shifts the object so the scaled and rotated begin point lands exactly on the first
			// mount.
			transform.position = from - transform.rotation * Vector3.Scale(_bgn, scale);
			transform.localScale = Vector3.Scale(_origScale, scale);

		}
	}
}
