/*
 * Editor-created asset that lists bundle models. It looks one up by name, returning the first
 * match or the default. It exports to a BundlesConfig only the models marked BuildIn or Remote.
 */
using System.Collections.Generic;
using System.Linq;

namespace DRARITEC.BundleSystem
{
	
	[UnityEngine.CreateAssetMenu(fileName = "BundleModelsKeeper", menuName = "BundleSystem/New BundleModelsKeeper")]
	public class BundleModelsKeeper: UnityEngine.ScriptableObject
	{
		
		public List<BundleModel> BundleModels = new List<BundleModel>();


		public BundleModel GetModel(string bundleName)
		{
			return BundleModels.FirstOrDefault(x => x.BundleName == bundleName);
		}

		public BundlesConfig ToBundlesConfig()
		{
			return new BundlesConfig
				   {
						   BundleModels = BundleModels.Where(x => x.BuildIn || x.Remote).ToList()
				   };
		}
	}
}
