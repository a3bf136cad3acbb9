using System;
using DRARITEC.Unity;
using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// A named effect of an FXContainer and the mount it plays on by default.
	/// </summary>
	[Serializable]
	public class FXContainerEntry
	{
		public string EntryName;
		public PrefabFX PrefabFX;
		public GameObject DefaultMount;
	}
}
