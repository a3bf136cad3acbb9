/*
 * Builds bundle ids of the form name.version.platform. The bundle file name adds ".unity3d", and a
 * revision file name is the bundle file name followed by ".revision".
 */
using System;
using UnityEngine;

namespace DRARITEC.BuildUtils
{
	public class BundlesUtils
	{
		private const string BundleFileIdPattern   = "{0}.{1}.{2}";
		private const string BundleFileNamePattern = "{0}.{1}.{2}.unity3d";
		private const string RevisionFileNamePattern = "{0}.revision";

		public static string MakeBundleFileName(string name, string version, RuntimePlatform platform)
		{
			// For example, ("ui", "3", Android) gives "ui.3.android.unity3d".
			return string.Format(BundleFileNamePattern, name, version, PlatformString(platform));
		}

		public static string MakeBundleFileId(string name, string version, RuntimePlatform platform)
		{
			return string.Format(BundleFileIdPattern, name, version, PlatformString(platform));
		}

		public static string MakeRevisionFileName(string bundleFileName)
		{
			return string.Format(RevisionFileNamePattern, bundleFileName);
		}

		/// <summary>
		/// Desktop players and both editors share "pc". Any other platform throws, and the message
		/// shows the current Application.platform.
		/// </summary>
		public static string PlatformString(RuntimePlatform platform)
		{
			switch (platform)
			{
				case RuntimePlatform.Android:
					return "android";
				case RuntimePlatform.IPhonePlayer:
					return "ios";
				case RuntimePlatform.LinuxPlayer:
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsEditor:
				{
					return "pc";
				}
				default:
					throw new NotSupportedException("platform=" + Application.platform);
			}
		}
	}
}
