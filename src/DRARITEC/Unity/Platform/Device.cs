/*
 * Builds one Device during type initialization that reads the model name, picks rendering settings
 * from hardware support, and then lets a matching row of a semicolon-separated device database in
 * Resources overwrite those settings by reflection.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic;

namespace DRARITEC.Unity.Platform
{
	public class Device
	{
		#region Constants

		private const string DefaultDeviceDatabasePath = "Config/Generated/DeviceDatabase";

		#endregion

		#region Properties

		public string ModelName { get; private set; }

		public OperatingSystem OS { get; private set; }

		public DeviceSettings Settings { get; private set; }

		#endregion

		#region Singleton Instance

		public static Device Instance { get; private set; }

		#endregion

		#region Constructor

		static Device()
		{
			Instance = new Device();
			Instance.Settings = new DeviceSettings();
			Instance.Init();
		}

		#endregion

		#region Device Capabilities & Details

		private void Init()
		{
			AutoDetectCapabilities();
			if (TryLoadFromDeviceDatabase())
			{
				Debug.Log("Loaded additional device information from device database");
			}
		}

		private void AutoDetectCapabilities()
		{
			ModelName = SystemInfo.deviceModel;
			// OS is set to Android whatever the platform.
			OS = OperatingSystem.Android;
			Settings.EnableAntialiasing = ShouldEnableAntialiasing();
			if(SystemInfo.supportsRenderTextures && SystemInfo.supportsImageEffects)
			{
				Settings.ShadowsType = ShadowsType.Rendered;
			}
			else
			{
				Settings.ShadowsType = ShadowsType.MultiBlob;
			}
			Settings.TargetFPS = 60;
			SelectQualityProfile();
		}

		private void SelectQualityProfile()
		{
			// Runs before the database is read, so the choice uses the detected EnableAntialiasing
			// and is not redone if a row changes it. Starts from the first quality name and, with
			// antialiasing on, takes the first level whose antialiasing is nonzero.
			Settings.QualityProfile = QualitySettings.names[0];
			QualityLevelData data = QualityLevelData.Load();
			if (data == null)
			{
				return;
			}
			foreach (QualityLevelData.QualityLevel level in data.Levels)
			{
				if(Settings.EnableAntialiasing && level.AntiAliasing != 0)
				{
					Settings.QualityProfile = level.Name;
					break;
				}
			}
		}

		private bool ShouldEnableAntialiasing()
		{
			return false;
		}

		#endregion

		#region Device Database

		private bool TryLoadFromDeviceDatabase()
		{
			TextAsset asset = Resources.Load(DefaultDeviceDatabasePath, typeof(TextAsset)) as TextAsset;
			if(asset == null)
			{
				Debug.LogWarning("Device database not loaded");
				return false;
			}
			StringReader reader = new StringReader(asset.text);
			using (reader)
			{
				// The first line is the header naming each column.
				string line = reader.ReadLine();
				string[] keys = SplitAndTrimLine(line);
				while ((line = reader.ReadLine()) != null)
				{
					string[] values = SplitAndTrimLine(line);
					// SplitAndTrimLine gives an empty array for an empty line, and TrueForAll is
					// true on it, so blank rows are skipped too.
					if (System.Array.TrueForAll(values, entry => string.IsNullOrEmpty(entry)))
					{
						//empty line?
						continue;
					}
					// The ModelName cell is matched case-insensitively as an anchored pattern, so
					// ABC.* matches a model abc12; only the first matching row is applied.
					string modelNameRegex = "^" + FindValue("ModelName", keys, values) + "$";
					// The plain cell text also matches, for names with regex characters.
					bool exactlyMatch = string.Compare(this.ModelName, FindValue("ModelName", keys, values), true) == 0;
					bool regexMatch = System.Text.RegularExpressions.Regex.IsMatch(this.ModelName, modelNameRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (exactlyMatch || regexMatch)
					{
						Dictionary<string, string> dictionary = new Dictionary<string, string>();
						for (int i = 0; i < keys.Length; i++)
						{
							// A row shorter than the header leaves the remaining columns out, and
							// a repeated header name makes Add throw.
							if (i < values.Length)
							{
								dictionary.Add(keys[i], values[i]);
							}
						}
						ReflectionUtils.InitObjectFromDictionary(Settings, dictionary);
						return true;
					}
				}
			}
			return false;
		}

		private static string[] SplitAndTrimLine(string line)
		{
			if(string.IsNullOrEmpty(line))
			{
				return new string[0];
			}
			// Splits on ';' and trims each cell, so 'a; b ;' becomes a, b and an empty cell.
			return line.Split(';').Select((entry) => entry.Trim()).ToArray();
		}

		private static string FindValue(string key, string[] keys, string[] values)
		{
			int keyIndex = System.Array.IndexOf(keys, key);
			// A missing column or a short row gives an empty value.
			if(keyIndex < 0 || keyIndex >= values.Length)
			{
				return "";
			}
			return values[keyIndex];
		}

		#endregion
	}
}
