/*
 * Tests device detection and the settings it applies. DetectDevice sets the model name and reruns
 * the device's private Init, so each call picks a row from the device database afresh. The results
 * are then checked in the quality settings and the frame rate.
 */
using System.Linq;
using DRARITEC.Unity.Platform;
using UnityEngine;
using Xunit;

namespace Game.Tests.Unity
{
    public class PlatformTests : EngineTest
    {
        private static DeviceSettings DetectDevice(string model)
        {
            SystemInfo.deviceModel = model;
            // Init is private, so it is called by reflection on the existing instance to redo
            // detection for the new model.
            typeof(Device).GetMethod("Init", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Device.Instance, null);
            Assert.Equal(model, Device.Instance.ModelName);
            return Device.Instance.Settings;
        }

        [Fact]
        public void DeviceTakesTheFirstMatchingDatabaseRow()
        {
            var settings = DetectDevice("samsung SM-J120F");
            // The J120F gets the first row that matches it, with 30 fps and multi-blob shadows.
            Assert.Equal(("Very Low", 30, ShadowsType.MultiBlob), (settings.QualityProfile, settings.TargetFPS, settings.ShadowsType));
            settings = DetectDevice("Pixel 3");
            Assert.Equal(("Very Low", 60, ShadowsType.Rendered), (settings.QualityProfile, settings.TargetFPS, settings.ShadowsType));
        }

        [Fact]
        public void DeviceMatchesANameWithRegexCharactersExactly()
        {
            // The parentheses in the model name are matched as literal characters, not as a regex
            // group.
            Assert.Equal("Low", DetectDevice("HUAWEI Y5 (2017)").QualityProfile);
        }

        [Fact]
        public void PlatformInitializerAppliesTheDeviceSettings()
        {
            DetectDevice("samsung GT-I9300");
            // Quality is set to 3 first, so level 0 afterwards shows that the initializer applied
            // the GT-I9300 settings.
            QualitySettings.SetQualityLevel(3);
            new GameObject("Platform").AddComponent<PlatformInitializer>();
            Assert.Equal((0, 30), (QualitySettings.GetQualityLevel(), Application.targetFrameRate));
            Assert.Contains(EngineDriver.Log, line => line.Value.StartsWith("Device information:"));
        }

        [Fact]
        public void QualityLevelDataMatchesTheQualitySettings()
        {
            var data = QualityLevelData.Load();
            QualitySettings.SetQualityLevel(1);
            var dump = QualityLevelData.CreateFromQualitySettings();
            Assert.Equal(QualitySettings.names, data.Levels.Select(l => l.Name));
            Assert.Equal(data.Levels.Select(l => l.AntiAliasing), dump.Levels.Select(l => l.AntiAliasing));
            // Reading the settings into a dump leaves the current quality level at 1.
            Assert.Equal(1, QualitySettings.GetQualityLevel());
        }
    }
}
