namespace DRARITEC.ExtendedNotifications
{
	/// <summary>
	/// The iOS repeat unit; None means no repeat.
	/// </summary>
	public enum IosInterval
	{
		None,
		Minute,
	}
}
