/*
 * Converts a CompositeFXEvent to a serializable form and back: the constructor turns each mount
 * point into a path from the nearest BaseAnimationController, and LoadSettings resolves those
 * paths under a given root.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// XML form of a CompositeFXEvent; the mount points are kept as paths from the controller.
	/// </summary>
	public class CompositeFXProxy
	{
		public string StateName;
		public float NormalizedTime;
		public string FXName;
		public List<string> MountPaths = new List<string>();

		public CompositeFXProxy()
		{
		}

		public CompositeFXProxy(CompositeFXEvent animationEvent)
		{
			StateName = animationEvent.StateName;
			NormalizedTime = animationEvent.NormalizedTime;
			FXName = animationEvent.FXName;
			MountPaths = animationEvent.MountPoints.Select(m => BaseAnimationController.GetRelativePath(m.transform)).ToList();
		}

		/// <summary>
		/// Overwrites the given event's fields from the saved ones; root should be the controller
		/// the paths were taken from.
		/// </summary>
		public void LoadSettings(ref CompositeFXEvent animationEvent, Transform root)
		{
			animationEvent.StateName = StateName;
			animationEvent.NormalizedTime = NormalizedTime;
			animationEvent.FXName = FXName;
			// Paths that resolve to nothing under root are dropped, so the event can end up with
			// fewer mount points than MountPaths holds.
			animationEvent.MountPoints = MountPaths.Select(p => BaseAnimationController.FindRelative(root, p))
				.Where(t => t != null).Select(t => t.gameObject).ToList();
		}
	}
}
