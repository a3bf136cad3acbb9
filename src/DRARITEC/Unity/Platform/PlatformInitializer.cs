/*
 * On Awake logs build, device and system details, then applies the device's quality profile and
 * target frame rate. Everything comes from Device.Instance, whose static initialization runs the
 * first time it is read, inside DumpDeviceInfo.
 */
using UnityEngine;
using System.Text;
using System;
using DRARITEC.BuildUtils;

namespace DRARITEC.Unity.Platform
{
	/// <summary>
	/// Here we should construct the big picture in platform constraints.
	/// We should only implement global considerations here, and all the rest should be in models and controllers.
	/// </summary>
	public class PlatformInitializer : MonoBehaviour
	{
		/// <summary>
		/// Awake runs once when this object loads, before its Start, so the quality level and frame
		/// rate are set early.
		/// </summary>
		public void Awake()
		{
			DumpBuildInfo();
			DumpDeviceInfo();
			DumpSystemInfo();
			// Runs after the dumps; the settings it applies are the same ones just logged.
			ApplyDeviceSettings();
		}

		private void ApplyDeviceSettings()
		{
			DeviceSettings settings = Device.Instance.Settings;
			Debug.Log("Device settings: " + settings);
			
			// If the profile name is not among the quality levels, IndexOf gives -1 and the current
			// level is kept.
			int levelIndex = Array.IndexOf(QualitySettings.names, settings.QualityProfile);
			Debug.Log("Quality level: " + levelIndex);
			if (levelIndex >= 0)
			{
				QualitySettings.SetQualityLevel(levelIndex);
			}
			// TargetFPS is 60 unless a database row changed it.
			Application.targetFrameRate = settings.TargetFPS;
		}

		private static void DumpBuildInfo()
		{
			Debug.Log("Build information:\n" + BuildInfo.AsString(true));
		}

		/// <summary>
		/// Shows the detected values after any database overrides, as they will be applied.
		/// </summary>
		private void DumpDeviceInfo()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine("Device information:");
			builder.AppendLine("ModelName = " + Device.Instance.ModelName);
			builder.AppendLine("OS = " + Device.Instance.OS);
			// Screen.dpi reads 0 where the platform cannot report it.
			builder.AppendFormat("ScreenResolution = {0}x{1}, {2} dpi\n", Screen.width, Screen.height, Screen.dpi);
			builder.AppendLine("EnableAntialiasing = " + Device.Instance.Settings.EnableAntialiasing);
			builder.AppendLine("ShadowsType = " + Device.Instance.Settings.ShadowsType);
			builder.AppendLine("QualityProfile = " + Device.Instance.Settings.QualityProfile);
			builder.AppendLine("Target FPS = " + Device.Instance.Settings.TargetFPS);
			// Debug.Log takes the builder as an object and prints its accumulated text.
			Debug.Log(builder);
		}

		/// <summary>
		/// Output is split into two log messages: hardware and graphics details, then feature
		/// flags, memory and render texture formats.
		/// </summary>
		private static void DumpSystemInfo()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendLine("System information:");
			builder.AppendLine("deviceModel = " + SystemInfo.deviceModel);
			builder.AppendLine("deviceName = " + SystemInfo.deviceName);
			builder.AppendLine("deviceType = " + SystemInfo.deviceType);
			builder.AppendLine("graphicsDeviceID = " + SystemInfo.graphicsDeviceID);
			builder.AppendLine("graphicsDeviceName = " + SystemInfo.graphicsDeviceName);
			builder.AppendLine("graphicsDeviceVendor = " + SystemInfo.graphicsDeviceVendor);
			builder.AppendLine("graphicsDeviceVendorID = " + SystemInfo.graphicsDeviceVendorID);
			builder.AppendLine("graphicsDeviceVersion = " + SystemInfo.graphicsDeviceVersion);
			builder.AppendLine("graphicsDeviceVersion = " + SystemInfo.graphicsDeviceVersion);
			builder.AppendLine("graphicsPixelFillrate = " + SystemInfo.graphicsPixelFillrate);
			builder.AppendLine("graphicsShaderLevel = " + SystemInfo.graphicsShaderLevel);
			builder.AppendLine("maxTextureSize = " + SystemInfo.maxTextureSize);
			builder.AppendLine("npotSupport = " + SystemInfo.npotSupport);
			builder.AppendLine("operatingSystem = " + SystemInfo.operatingSystem);
			builder.AppendLine("processorCount = " + SystemInfo.processorCount);
			builder.AppendLine("processorType = " + SystemInfo.processorType);
			Debug.Log(builder);

			builder = new StringBuilder();
			builder.AppendLine("supportedRenderTargetCount = " + SystemInfo.supportedRenderTargetCount);
			builder.AppendLine("supports3DTextures = " + SystemInfo.supports3DTextures);
			builder.AppendLine("supportsAccelerometer = " + SystemInfo.supportsAccelerometer);
			builder.AppendLine("supportsComputeShaders = " + SystemInfo.supportsComputeShaders);
			builder.AppendLine("supportsGyroscope = " + SystemInfo.supportsGyroscope);
			builder.AppendLine("supportsImageEffects = " + SystemInfo.supportsImageEffects);
			builder.AppendLine("supportsInstancing = " + SystemInfo.supportsInstancing);
			builder.AppendLine("supportsLocationService = " + SystemInfo.supportsLocationService);
			builder.AppendLine("supportsRenderTextures = " + SystemInfo.supportsRenderTextures);
			builder.AppendLine("supportsShadows = " + SystemInfo.supportsShadows);
			builder.AppendLine("supportsStencil = " + SystemInfo.supportsStencil);
			builder.AppendLine("supportsVertexPrograms = " + SystemInfo.supportsVertexPrograms);
			builder.AppendLine("supportsVibration = " + SystemInfo.supportsVibration);
			builder.AppendLine("systemMemorySize = " + SystemInfo.systemMemorySize);
			builder.Append("SupportsRenderTextureFormat = ");
			// Each RenderTextureFormat value is tested, and supported ones are appended with a
			// comma after each, the last included.
			foreach (var format in Enum.GetValues(typeof(RenderTextureFormat)))
			{
				if (SystemInfo.SupportsRenderTextureFormat((RenderTextureFormat)format))
				{
					builder.Append(format + ", ");
				}
			}
			Debug.Log(builder);
		}
	}
}
