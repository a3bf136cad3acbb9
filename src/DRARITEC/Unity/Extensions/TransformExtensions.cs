using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
	public static class TransformExtensions
	{
		/// <summary>
		/// Moves the transform under the new parent and computes its local coordinates at once, so it
		/// keeps its world pose.
		/// </summary>
		public static void Reparent(this Transform transform, Transform parent)
		{
			transform.SetParent(parent, true);
		}

		/// <summary>
		/// The direct children of the transform.
		/// </summary>
		public static IEnumerable<Transform> GetChildren(this Transform transform)
		{
			return transform.Cast<Transform>();
		}
	}
}
