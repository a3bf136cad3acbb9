using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// XML form of a ProjectileLaunchEvent; the launch point is kept as a path from the controller.
	/// </summary>
	public class ProjectileEventProxy
	{
		public string StateName;
		public float NormalizedTime;
		public string LaunchPointPath;

		public ProjectileEventProxy()
		{
		}

		public ProjectileEventProxy(ProjectileLaunchEvent animationEvent)
		{
			StateName = animationEvent.StateName;
			NormalizedTime = animationEvent.NormalizedTime;
			LaunchPointPath = BaseAnimationController.GetRelativePath(animationEvent.LaunchPoint);
		}

		public void LoadSettings(ref ProjectileLaunchEvent animationEvent, Transform root)
		{
			animationEvent.StateName = StateName;
			animationEvent.NormalizedTime = NormalizedTime;
			animationEvent.LaunchPoint = BaseAnimationController.FindRelative(root, LaunchPointPath);
		}
	}
}
