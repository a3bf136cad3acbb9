/*
 * Checks that ConfigPaths maps a config type to its asset path under Assets/Resources, both
 * through the generic method and through the Type extension. Each path is confirmed by loading it
 * with Resources.Load. A non-config type throws ArgumentException, and a config type with no entry
 * throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Zenratia.Config;
using Meldatra.Config.Editor;
using Meldatra.Notifications;
using UnityEngine;
using Xunit;

namespace Game.Tests.Notifications
{
    public class ConfigPathsTests : EngineTest
    {
        /// <summary>
        /// Strips the prefix and the extension, so "Assets/Resources/Config/FreeGame.asset" becomes
        /// "Config/FreeGame", the form Resources.Load expects.
        /// </summary>
        private static string ResourcePath(string assetPath) =>
            assetPath.Substring("Assets/Resources/".Length).Replace(".asset", "");

        [Fact]
        public void GivesTheAssetPathOfEachConfigTheGameLoads()
        {
            var notifications = ConfigPaths.GetPath<ConfigNotifications>();
            var freeGame = typeof(FreeGameConfig).GetPath();

            Assert.Equal("Assets/Resources/Config/Notifications.asset", notifications);
            Assert.Equal("Assets/Resources/Config/FreeGame.asset", freeGame);
            Assert.NotNull(Resources.Load<ConfigNotifications>(ResourcePath(notifications)));
            Assert.NotNull(Resources.Load<FreeGameConfig>(ResourcePath(freeGame)));
        }

        [Fact]
        public void RefusesAnotherTypeAndAnUnlistedConfig()
        {
            Assert.Throws<ArgumentException>(() => typeof(string).GetPath());
            Assert.Throws<KeyNotFoundException>(() => typeof(LocationsConfig).GetPath());
            Assert.Throws<KeyNotFoundException>(() => ConfigPaths.GetPath<LocationsConfig>());
        }
    }
}
