/*
 * Checks build metadata and bundle naming helpers. It covers the build info string read from a
 * shipped resource, the platform-specific bundle file names and ids, and how a BundleModelsKeeper
 * looks up models and exports the shipped ones.
 */
using System;
using DRARITEC.BuildUtils;
using DRARITEC.BundleSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests.Generic
{
    public class BuildTests : EngineTest
    {
        [Fact]
        public void BuildInfoReadsTheShippedResource()
        {
            // The expected shape is "1.0 #1 ", then a day-month-year stamp and an hh:mm time.
            Assert.Matches(@"^1\.0 #1 \d{1,2}-[A-Z][a-z]{2}-20\d\d \d\d:\d\d$", BuildInfo.AsString(true));
        }

        [Fact]
        public void BundleFileNamesNameThePlatform()
        {
            // Names follow name.variant.platform. The file name adds ".unity3d" but the id does
            // not, and a Linux player maps to "pc".
            Assert.Equal("ui.3.android.unity3d", BundlesUtils.MakeBundleFileName("ui", "3", RuntimePlatform.Android));
            Assert.Equal("ui.3.ios", BundlesUtils.MakeBundleFileId("ui", "3", RuntimePlatform.IPhonePlayer));
            Assert.Equal("ui.3.pc.unity3d.revision", BundlesUtils.MakeRevisionFileName(
                BundlesUtils.MakeBundleFileName("ui", "3", RuntimePlatform.LinuxPlayer)));
            // A platform with no mapping, here WebGL, throws NotSupportedException instead of
            // producing a name.
            Assert.Throws<NotSupportedException>(() => BundlesUtils.PlatformString(RuntimePlatform.WebGLPlayer));
        }

        [Fact]
        public void KeeperFindsModelsAndExportsShippedOnes()
        {
            var keeper = ScriptableObject.CreateInstance<BundleModelsKeeper>();
            keeper.BundleModels.Add(new BundleModel { BundleName = "ui", BuildIn = true });
            keeper.BundleModels.Add(new BundleModel { BundleName = "music", Remote = true });
            keeper.BundleModels.Add(new BundleModel { BundleName = "draft" });

            Assert.Same(keeper.BundleModels[1], keeper.GetModel("music"));
            // The lookup is case-sensitive, so "UI" does not find "ui".
            Assert.Null(keeper.GetModel("UI"));
            // Only models marked BuildIn or Remote are exported, in list order, so "draft" is
            // dropped.
            Assert.Equal(new[] { "ui", "music" },
                keeper.ToBundlesConfig().BundleModels.ConvertAll(m => m.BundleName));
        }
    }
}
