/*
 * ScriptableObject listing each quality level's name and antialiasing setting; Device loads it
 * from Resources to pick a profile, and CreateFromQualitySettings builds one by stepping through
 * every level.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DRARITEC.Generic;
using System.Linq;

namespace DRARITEC.Unity.Platform
{
	public class QualityLevelData : ScriptableObject
	{
		public const string FileName = "QualityLevelData";

		public QualityLevelData.QualityLevel[] Levels;

		[Serializable]
		public class QualityLevel
		{
			public string Name;
			public int AntiAliasing;

			public void InitFrimQualitySettings()
			{
				// Copies whatever level is currently applied, so the caller must switch to the
				// level first.
				int index = QualitySettings.GetQualityLevel();

				Name = QualitySettings.names[index];
				AntiAliasing = QualitySettings.antiAliasing;
			}
		}

		public static QualityLevelData Load()
		{
			QualityLevelData asset = Resources.Load<QualityLevelData>(FileName);
			if(asset == null)
			{
				Debug.Log("Can't load 'QualityLevelData' from resources.");
			}
			return asset;
		}

		public static QualityLevelData CreateFromQualitySettings()
		{
			List<QualityLevelData.QualityLevel> levels = new List<QualityLevelData.QualityLevel>();

			int savedIndex = QualitySettings.GetQualityLevel();

			for (int i = 0; i < QualitySettings.names.Length; i++)
			{
				// Each level is applied in turn so its antialiasing can be read; the saved index
				// is restored afterward.
				QualitySettings.SetQualityLevel(i, true);
				Debug.Log("Dump quality settings: " + QualitySettings.names[i]);
				QualityLevelData.QualityLevel level = new QualityLevelData.QualityLevel();
				level.InitFrimQualitySettings();
				levels.Add(level);
			}
			QualitySettings.SetQualityLevel(savedIndex);

			// The result exists only in memory; nothing here saves it as an asset.
			QualityLevelData data = ScriptableObject.CreateInstance<QualityLevelData>();
			data.Levels = levels.ToArray();

			return data;
		}
	}
}
