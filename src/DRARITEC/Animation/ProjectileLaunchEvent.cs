using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// Launches a projectile from a point of the animated object.
	/// </summary>
	public class ProjectileLaunchEvent : IAnimationEvent
	{
		public string StateName { get; set; }

		public float NormalizedTime { get; set; }

		public Transform LaunchPoint { get; set; }
	}
}
