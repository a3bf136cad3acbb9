using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// Holds the animation events of an animated object. Their transforms are saved as paths relative
	/// to the controller, so a backup restores onto any copy of the object.
	/// </summary>
	public class BaseAnimationController : MonoBehaviour
	{
		public List<IAnimationEvent> AnimationEvents { get; set; } = new List<IAnimationEvent>();

		/// <summary>
		/// Owners that tear the object down early call this too; the controller holds nothing to free.
		/// </summary>
		public void OnDestroy()
		{
		}

		/// <summary>
		/// Path of the target from the nearest controller above it, "" for the controller's own object.
		/// </summary>
		public static string GetRelativePath(Transform target)
		{
			if (target == null || target.GetComponent<BaseAnimationController>() != null || target.parent == null)
				return target == null ? null : "";
			var parentPath = GetRelativePath(target.parent);
			return parentPath.Length == 0 ? target.name : parentPath + "/" + target.name;
		}

		public static Transform FindRelative(Transform root, string path)
		{
			return path == null ? null : root.Find(path);
		}
	}
}
