namespace DRARITEC.Animation
{
	/// <summary>
	/// Something an animation state does at a normalized time of its playback.
	/// </summary>
	public interface IAnimationEvent
	{
		string StateName { get; set; }

		float NormalizedTime { get; set; }
	}
}
