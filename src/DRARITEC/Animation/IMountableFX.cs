using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// An effect placed by mount points that its player hands in.
	/// </summary>
	public interface IMountableFX
	{
		int MountPointsCount { get; }

		void SetMountPoint(int idx, Transform obj);
	}
}
