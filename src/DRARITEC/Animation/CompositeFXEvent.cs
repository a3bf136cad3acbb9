using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// Plays a named FXContainer effect on mount points of the animated object.
	/// </summary>
	public class CompositeFXEvent : IAnimationEvent
	{
		public string StateName { get; set; }

		public float NormalizedTime { get; set; }

		public string FXName { get; set; }

		public List<GameObject> MountPoints { get; set; } = new List<GameObject>();
	}
}
