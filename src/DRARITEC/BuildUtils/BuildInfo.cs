/*
 * Holds build metadata in static fields. The static constructor fills them once from a "BuildInfo"
 * text resource of key=value lines. Load matches each key by name against BuildInfo's non-public
 * static members, which include the underscore-prefixed fields, through ReflectionUtils. The
 * public properties expose these fields, converting the timestamp from file time and splitting the
 * defines on '|'. AsString builds a one-line summary from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace DRARITEC.BuildUtils
{
	public class BuildInfo
	{
		protected const string BuildInfoPath = "BuildInfo";
		protected const string TimestampFormat = "d-MMM-yyyy HH':'mm";

		static string _bundleIdentifier = "";
		static string _bundleVersion = "";
		static string _sourceCodeVersion = "";
		static int _buildNumber;
		/// <summary>
		/// Stored as file time. Zero means unset, which AsString shows as "N/A".
		/// </summary>
		static long _buildTimestamp;
		static string _buildJob = "";
		static string _buildDefines = "";
		static string _milestoneCodename = "";
		static string _iOsAppId = "";

		public static string BundleIdentifier
		{
			get { return _bundleIdentifier; }
			protected set { _bundleIdentifier = value; }
		}

		public static string BundleVersion
		{
			get { return _bundleVersion; }
			protected set { _bundleVersion = value; }
		}

		public static string SourceCodeVersion
		{
			get { return _sourceCodeVersion; }
			protected set { _sourceCodeVersion = value; }
		}

		public static string BuildJob
		{
			get { return _buildJob; }
			protected set { _buildJob = value; }
		}

		public static int BuildNumber
		{
			get { return _buildNumber; }
			protected set { _buildNumber = value; }
		}

		public static DateTime BuildTimestamp
		{
			get { return DateTime.FromFileTime(_buildTimestamp); }
			protected set { _buildTimestamp = value.ToFileTime(); }
		}

		public static IEnumerable<string> BuildDefines
		{
			// An empty string splits into one empty entry, and AsString then joins it back to ""
			// and treats it as no defines.
			get { return _buildDefines.Split('|'); }
			protected set { _buildDefines = value != null ? string.Join("|", value.ToArray()) : ""; }
		}

		public static string MilestoneCodename
		{
			get { return _milestoneCodename; }
			set { _milestoneCodename = value; }
		}

		public static string IosAppID
		{
			get { return _iOsAppId; }
			set { _iOsAppId = value; }
		}

		static BuildInfo()
		{
			Load();
		}

		public static string AsString(bool alwaysFullInfo = false)
		{
			string defines = string.Join(", ", BuildDefines.ToArray());
			// Argument {4} is the separator and {3} the defines, so the separator is printed
			// before the defines. For example, version "1.2", build 45, no timestamp and defines A
			// and B give "1.2 #45 N/A  |  A, B".
			return string.Format("{0} #{1} {2}{4}{3}",
				!string.IsNullOrEmpty(BundleVersion)
					? BundleVersion
					: "N/A", BuildNumber,
				_buildTimestamp > 0
					? BuildTimestamp.ToString(TimestampFormat)
					: "N/A", defines,
				!string.IsNullOrEmpty(defines.Trim())
					? "  |  "
					: ""
			);
		}

		public static void Load()
		{
			var resourceText = Resources.Load<TextAsset>(BuildInfoPath);
			if (resourceText != null)
			{
				var reader = new StringReader(resourceText.text);
				var dict = new Dictionary<string, string>();
				string line;
				// Lines without '=' are skipped, and a repeated key keeps its last value.
				while ((line = reader.ReadLine()) != null)
				{
					int eqPos = line.IndexOf('=');
					if (eqPos != -1)
					{
						var prop = line.Substring(0, eqPos).Trim();
						var value = line.Substring(eqPos + 1).Trim();
						dict[prop] = value;
					}
				}

				ReflectionUtils.InitObjectFromDictionary(typeof(BuildInfo), null, dict,
					BindingFlags.Static | BindingFlags.NonPublic);
			}
		}
	}
}
