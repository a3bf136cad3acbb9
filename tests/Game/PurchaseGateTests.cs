/*
 * Starts games saved at QUEST62 with the store listing the full version unpaid. It checks that
 * Industrial is refused until a promo purchase, validated by a local ValidationServer, goes
 * through, and that its reward is granted once and saved. A hosts environment setting points the
 * code's validation server name at the local server, and Dispose clears it. RunUntil from
 * EngineTest sleeps between frames so the HTTP requests can finish.
 */
using System;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.LabyrinthGenerator;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.Purchasing;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.Purchasing;
using DRARITEC.Zenratia.UI;
using GooglePlayBilling;
using Newtonsoft.Json.Linq;
using PurchaseValidationServer;
using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    /// <summary>A game past the last free quest, the store not paid.</summary>
    public class PurchaseGateTests : GameTest
    {
        public PurchaseGateTests() : base("{\"CurrentSceneQuestId\": \"QUEST62\"}")
        {
        }

        /// <summary>
        /// Coins and ore as an array, so one assertion compares both.
        /// </summary>
        private int[] Money => new[] { UserState.Wallet.Money.Coins, UserState.Wallet.Money.Ore };

        /// <summary>The validation server stand-in under the code's server name, on this machine.</summary>
        private static ValidationServer StartValidation()
        {
            var server = new ValidationServer();
            // Maps the host name the code uses for validation to this server's address.
            Environment.SetEnvironmentVariable(WWW.HostsSetting, "api.validation.example=" + server.Address);
            return server;
        }

        /// <summary>The store completes a promo purchase of the full version, which the test's own call approves.</summary>
        private void BuyFullVersion(ValidationServer server, string token)
        {
            // The purchase starts before the token is marked valid. The wait then requires both
            // the saved flag and an idle purchase flow.
            BillingPlugin.StartPromoPurchase(PurchaseManager.FullVersionProductId, token);
            server.MarkValid(token);
            RunUntil(() => UserState.GameProgressState.IsFullVersionPurchased && !IAPManager.Instance.PurchaseInProgress);
        }

        public override void Dispose()
        {
            // Environment variables are process-wide, so the host mapping is removed before the
            // base reset, and later tests don't inherit it.
            Environment.SetEnvironmentVariable(WWW.HostsSetting, null);
            base.Dispose();
        }

        [Fact]
        public void UnpaidIndustrialIsRefusedUntilAPromoPurchaseOfTheFullVersionGrantsItsRewardOnce()
        {
            using var server = StartValidation();
            // The store must be initialised before the map selection.
            RunUntil(() => IAPManager.Instance.Inited);
            SelectOnMap(Industrial);
            EngineDriver.Run(30, 0.05f);
            // Captured before the purchase: no gameplay started, and the flag is not set.
            var unpaid = new[] { Game.Gameplay == null, UserState.GameProgressState.IsFullVersionPurchased };
            var unpaidMoney = Money;

            BuyFullVersion(server, "token-1");
            SelectOnMap(Industrial);
            Run(() => Game.Gameplay != null);

            Assert.Equal(new[] { true, false }, unpaid);
            Assert.Equal(new[] { 0, 0 }, unpaidMoney);
            // The purchase takes the wallet from 0/0 to 500/50 and unlocks Viktor and Philipp.
            Assert.Equal(new[] { 500, 50 }, Money);
            Assert.Equal(new[] { EntityIDs.Viktor, EntityIDs.Philipp }, Container.Resolve<UnlockController>().UnlockedEntities);
            Assert.True((bool)JObject.Parse(PlayerPrefs.GetString("GameProgressState"))["IsFullVersionPurchased"]);
            Assert.Equal(500, (int)JObject.Parse(PlayerPrefs.GetString("Wallet"))["Coins"]);
            Assert.Equal(EntityIDs.Industrial, Game.Gameplay.LocationId);
        }

        [Fact]
        public void BoughtIndustrialIsWonAndSavedAndItsReplayTakesTheFreeGameLayout()
        {
            using var server = StartValidation();
            RunUntil(() => IAPManager.Instance.Inited);
            BuyFullVersion(server, "token-3");
            SelectOnMap(Industrial);
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);
            var saved = JObject.Parse(PlayerPrefs.GetString("GameProgressState"));
            var savedMoney = JObject.Parse(PlayerPrefs.GetString("Wallet"));
            Click(Ui.GetOpenedWindow<ResultWindow>(), "Map");
            EngineDriver.Step(0.1f);
            SelectOnMap(Industrial);
            Run(() => Game.Gameplay != null);

            Assert.Equal(new[] { "QUEST62" }, saved["CompletedQuests"].Select(q => (string)q));
            Assert.Equal("QUEST62", (string)saved["CurrentSceneQuestId"]);
            // 780/70 is the 500/50 from the purchase plus 280/20 from winning the level.
            Assert.Equal(new[] { 780, 70 }, new[] { (int)savedMoney["Coins"], (int)savedMoney["Ore"] });
            Assert.Equal(new[] { RoomTypes.Normal, RoomTypes.Normal, RoomTypes.Treasure, RoomTypes.Boss },
                Container.Resolve<DRARITEC.LabyrinthGenerator.LabyrinthGenerator>().Rooms.Select(r => r.RoomType));
            Assert.DoesNotContain(EngineDriver.Log, l => l.Key == LogType.Error || l.Key == LogType.Exception);
        }

        [Fact]
        public void AStoreThatOwnsTheFullVersionAtStartGrantsItsRewardOnceAcrossRestarts()
        {
            using var server = StartValidation();
            // The token is valid before the restart, so the store can report ownership as the game
            // starts.
            server.MarkValid("token-2");
            Restart(() => BillingPlugin.StartPromoPurchase(PurchaseManager.FullVersionProductId, "token-2"));
            RunUntil(() => UserState.GameProgressState.IsFullVersionPurchased);
            // A second restart with the same token still leaves 500/50, so the reward is not
            // granted twice.
            Restart(() => BillingPlugin.StartPromoPurchase(PurchaseManager.FullVersionProductId, "token-2"));
            RunUntil(() => IAPManager.Instance.Inited);
            EngineDriver.Run(10);

            Assert.Equal(new[] { 500, 50 }, Money);
            Assert.False(Game.IsNeedPurchaseForPlayingGame());
        }

        [Fact]
        public void TheLastFreeQuestAndAnUnansweredStoreNeedNoPurchaseAndGrantNothing()
        {
            // The store has not answered, so IsFullVersionPurchased is expected to be null.
            Game.UpdatePurchaseInformation();
            UserState.GameProgressState.CurrentSceneQuestId = QuestIDs.QUEST23;

            Assert.Null(Container.Resolve<PurchaseManager>().IsFullVersionPurchased());
            // Setting the quest in memory leaves the saved progress string exactly as the
            // constructor wrote it.
            Assert.Equal("{\"CurrentSceneQuestId\": \"QUEST62\"}", PlayerPrefs.GetString("GameProgressState"));
            Assert.False(Game.IsNeedPurchaseForPlayingGame());
        }
    }
}
