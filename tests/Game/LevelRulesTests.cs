/*
 * Checks what a level keeps or rolls back depending on how it ends. LevelRulesTests starts an
 * unwon Town level, then adds 30 coins and unlocks Philipp, so that failing or aborting can be
 * seen to undo both. ReplayRulesTests replays the completed Tutorial as a free game, where
 * finishing pays out and aborting keeps what was won.
 */
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.States;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.UI;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.Quests;
using DRARITEC.Zenratia.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    /// <summary>A level of the Town, not yet won, played and left before its end.</summary>
    public class LevelRulesTests : GameTest
    {
        private readonly UnlockController _unlocks;

        public LevelRulesTests() : base("{\"CurrentSceneQuestId\": \"QUEST2\", \"CompletedQuests\": [\"QUEST1\"]}")
        {
            _unlocks = Container.Resolve<UnlockController>();
            Game.StartLevel(EntityIDs.Town);
            Run(() => Game.Gameplay != null);
            UserState.Wallet.AddCoins(30);
            _unlocks.Unlock(EntityIDs.Philipp);
        }

        /// <summary>
        /// Returns null once the QUEST2 quest is no longer in the quest system's list.
        /// </summary>
        private Quest Level => Container.Resolve<ZenratiaQuestSystem>().Quests.Find(q => q.QuestData.QuestId == QuestIDs.QUEST2);

        [Fact]
        public void ALoadedLevelHasNoFaderLeftAndItsGameplayUnderTheLocationRoot()
        {
            // Thirty steps of 0.05 seconds give 1.5 seconds for the loading fader to close.
            EngineDriver.Run(30, 0.05f);

            Assert.Null(Ui.GetOpenedWindow(WindowId.Fader, false));
            Assert.Same(Container.Resolve<ILocationController>().LocationEntitiesRoot.transform, Game.Gameplay.transform.parent);
            // The gameplay entity belongs to the location with parent guid "town", and the
            // entities controller returns it for EntityIDs.Gameplay.
            Assert.Equal("town", Game.Gameplay.BaseModel.ParentGuid);
            Assert.Same(Game.Gameplay, Container.Resolve<EntitiesController>().GetEntityOnLocation(EntityIDs.Gameplay));
        }

        [Fact]
        public void AFailedLevelRollsBackItsCoinsUnlocksAndQuestWhichTheNextTryStartsAgain()
        {
            Game.ReportLevelFailed();
            var result = Ui.GetOpenedWindow<ResultWindow>();

            // The save starts with no coins, so 0 means the 30 added during the level were taken
            // back. Philipp's unlock and the quest are removed too.
            Assert.Equal(0, UserState.Wallet.Money.Coins);
            Assert.DoesNotContain(EntityIDs.Philipp, _unlocks.UnlockedEntities);
            Assert.Null(Level);
            Assert.True(result.transform.Find("Defeat").gameObject.activeSelf);
            Click(result, "NextLevel");
            // NextLevel after a defeat restarts the same QUEST2 level instead of advancing, and
            // loads one copy of its lightmap scene.
            Run(() => Level != null && Level.IsCurrentlyRunning);
            Assert.Equal(QuestIDs.QUEST2, UserState.CurrentSceneQuestId);
            Assert.Equal(new[] { "LightmapsTown" }, Lightmaps);
        }

        [Fact]
        public void AnAbortedLevelIsRolledBackAndTheMapOpens()
        {
            Click(Ui.GetOpenedWindow(WindowId.GameHUD), "Exit");
            EngineDriver.Step(0.1f);

            Assert.Equal(0, UserState.Wallet.Money.Coins);
            Assert.DoesNotContain(EntityIDs.Philipp, _unlocks.UnlockedEntities);
            Assert.Null(Level);
            Assert.Null(Game.Gameplay);
            Assert.NotNull(Ui.GetOpenedWindow(WindowId.MapWindow));
        }
    }

    /// <summary>A replay of the finished Tutorial: a free game, with no quest.</summary>
    public class ReplayRulesTests : GameTest
    {
        public ReplayRulesTests() : base("{\"CurrentSceneQuestId\": \"QUEST2\", \"CompletedQuests\": [\"QUEST1\"]}")
        {
            Game.StartLevel(EntityIDs.Tutorial);
            Run(() => Game.Gameplay != null);
            UserState.Wallet.AddCoins(30);
        }

        [Fact]
        public void AReplayEndsWhenItsGameplayFinishesAndCountsAFreeGame()
        {
            // Setting the finish state ends the replay as finishing the gameplay would.
            Game.Gameplay.SetStateScript(EntitiesStates.Gameplay_Finish, false);
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);

            // The 80 coins are the 30 added in the constructor plus 50 from finishing. One try is
            // recorded, and the story quest stays at QUEST2.
            Assert.Equal(80, UserState.Wallet.Money.Coins);
            Assert.Equal(1, UserState.GetTriesData(EntityIDs.Tutorial).Count);
            Assert.Equal(QuestIDs.QUEST2, UserState.CurrentSceneQuestId);
        }

        [Fact]
        public void AnAbortedReplayKeepsWhatWasWon()
        {
            Game.AbortLevel();

            // Aborting a replay leaves the 30 coins in place, unlike an aborted quest level.
            Assert.Equal(30, UserState.Wallet.Money.Coins);
            Assert.Null(Game.Gameplay);
        }
    }
}
