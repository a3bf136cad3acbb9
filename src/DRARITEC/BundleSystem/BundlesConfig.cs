using System;
using System.Collections.Generic;

namespace DRARITEC.BundleSystem
{
	/// <summary>
	/// The exported list of bundles that ship with the build or are served remotely.
	/// </summary>
	[Serializable]
	public class BundlesConfig
	{
		public List<BundleModel> BundleModels = new List<BundleModel>();
	}
}
