using System;

namespace DRARITEC.BundleSystem
{
	/// <summary>
	/// One asset bundle: built into the application, served remotely, or neither.
	/// </summary>
	[Serializable]
	public class BundleModel
	{
		public string BundleName;
		public bool BuildIn;
		public bool Remote;
	}
}
