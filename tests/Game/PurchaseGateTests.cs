using System;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.Purchasing;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.Purchasing;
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

        private int[] Money => new[] { UserState.Wallet.Money.Coins, UserState.Wallet.Money.Ore };

        [Fact]
        public void PastTheFreeQuestsAnUnpaidGameNeedsThePurchaseWhichGrantsItsReward()
        {
            Run(() => IAPManager.Instance.Inited);
            Game.UpdatePurchaseInformation();
            Assert.True(Game.IsNeedPurchaseForPlayingGame());
            Assert.Equal(new[] { 0, 0 }, Money);

            Game.ReportPurchaseComplete();

            Assert.False(Game.IsNeedPurchaseForPlayingGame());
            Assert.Equal(new[] { 500, 50 }, Money);
            Assert.Equal(new[] { EntityIDs.Viktor, EntityIDs.Philipp }, Container.Resolve<UnlockController>().UnlockedEntities);
            Assert.True((bool)JObject.Parse(PlayerPrefs.GetString("GameProgressState"))["IsFullVersionPurchased"]);
            Assert.Equal(500, (int)JObject.Parse(PlayerPrefs.GetString("Wallet"))["Coins"]);
        }

        [Fact]
        public void TheLastFreeQuestAndAnUnansweredStoreNeedNoPurchaseAndGrantNothing()
        {
            Game.UpdatePurchaseInformation();
            UserState.GameProgressState.CurrentSceneQuestId = QuestIDs.QUEST23;

            Assert.Null(Container.Resolve<PurchaseManager>().IsFullVersionPurchased());
            Assert.Equal("{\"CurrentSceneQuestId\": \"QUEST62\"}", PlayerPrefs.GetString("GameProgressState"));
            Assert.False(Game.IsNeedPurchaseForPlayingGame());
        }

        [Fact]
        public void AFullVersionBoughtInTheStoreIsGrantedOnce()
        {
            using var server = new ValidationServer();
            Environment.SetEnvironmentVariable(WWW.HostsSetting, "api.validation.example=" + server.Address);
            Run(() => IAPManager.Instance.Inited);
            BillingPlugin.ApprovePurchase(PurchaseManager.FullVersionProductId, "token-1");
            server.MarkValid("token-1");
            IAPManager.Instance.LaunchPurchase(IAPManager.Instance.GetProducts().Single());
            RunUntil(() => !IAPManager.Instance.PurchaseInProgress);
            Environment.SetEnvironmentVariable(WWW.HostsSetting, null);

            Game.UpdatePurchaseInformation();
            Game.UpdatePurchaseInformation();

            Assert.Equal(new[] { 500, 50 }, Money);
            Assert.False(Game.IsNeedPurchaseForPlayingGame());
        }
    }
}
