/*
 * Starts QUEST4, waits until it sits on the comparator node named watch, and fires game events
 * meant to meet one container's conditions. It then counts the DebugAction log lines per branch.
 * Fire maps every branch name onto its event through the entity controller, the quest system, the
 * scene system or the UI controller. Further tests cover the saved resume stage, pausing, a
 * condition checked only when another in its container is met, returning to the watch, and a
 * container whose port has no connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.States;
using DRARITEC.NodeQuestSystem.Nodes.Comparators;
using DRARITEC.NodeQuestSystem.QuestActions.Comparators;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.ScenesSystem;
using DRARITEC.UI;
using DRARITEC.Zenratia.Core.Saves;
using DRARITEC.Zenratia.EntityController;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Quests
{
    /// <summary>QUEST4 passes its Simple gate and watches: each branch of the watch logs its container's name.</summary>
    public class ConditionsTests : QuestTest
    {
        private IEntitiesController Entities => Container.Resolve<IEntitiesController>();

        /// <summary>
        /// False while QUEST4 does not exist or its current action is not the comparator action of
        /// the watch node.
        /// </summary>
        private bool Watching => (Quest(QuestIDs.QUEST4)?.CurrentAction as ComparatorAction)?.Node.NodeGuid == "watch";

        /// <summary>
        /// Counts exact log lines, so a branch taken twice shows as 2.
        /// </summary>
        private int Branches(string branch) => EngineDriver.Log.Count(l => l.Value == "[DebugAction]: " + branch);

        /// <summary>
        /// Starts QUEST4 at the given stage and fails the test unless the watch is reached.
        /// </summary>
        private void Watch(QuestStages stage = default)
        {
            QuestSystem.StartQuest(null, QuestIDs.QUEST4, stage);
            Assert.True(EngineDriver.RunUntil(() => Watching));
        }

        /// <summary>
        /// Reports a single entity to the trigger, either as staying inside it or as entering it.
        /// </summary>
        private void Report(string trigger, string entity, bool stay)
        {
            var inTrigger = new List<BaseEntityController> { Entity(entity) };
            if (stay)
                Entities.ReportTriggerEntityStay(Entity(trigger), inTrigger);
            else
                Entities.ReportTriggerEntityEnter(Entity(trigger), inTrigger);
        }

        private void Tap(string entity) => Entities.ReportEntityInteracted(Entity(entity), EntityInteractionType.Tap);

        /// <summary>
        /// Each case produces the event one container waits for. An unknown name does nothing, so
        /// its branch count stays 0.
        /// </summary>
        private void Fire(string branch)
        {
            switch (branch)
            {
                case "EnteredTown": Report("town", "kira", false); break;
                case "GameplayFinished": Entities.SpawnNewEntity(EntityIDs.Gameplay, "town").SetStateScript(EntitiesStates.Gameplay_Finish, true); break;
                case "ArtemTapped": Tap("artem"); break;
                case "WentToTown": ((Character)Entity("artem")).RunToPoint(Entity("town").transform.position, true, 0); break;
                case "KiraMoved": ((Character)Entity("kira")).RunToPoint(new Vector3(0, 0, 3), true, 0); break;
                case "KiraKilled": Entity("kira").Kill(); break;
                case "VeteranDone":
                    // The quest has to exist before its stage can be set to finish, so it is built
                    // first from a bare saved record.
                    QuestSystem.InitQuests(new List<QuestData> { new QuestData { QuestId = QuestIDs.QUEST3 } }, () => { });
                    QuestSystem.SetQuestStage(QuestIDs.QUEST3, QuestStages.QUEST3_Finish);
                    break;
                case "ViktorCame": Entities.SpawnNewEntity(EntityIDs.Viktor, "town"); break;
                case "PhilippSpawned": Entities.SpawnNewEntity(EntityIDs.Philipp, "town"); break;
                case "KiraInTown": Report("town", "kira", true); break;
                // Both scene names are registered with no-op callbacks before ChangeScene, and the
                // change is started by subscribing to it.
                case "SceneLoaded":
                    SceneManager.Register("Empty", () => { });
                    SceneManager.Register("MainScene", () => { });
                    Object.FindObjectOfType<ScenesSystemController>().ChangeScene(SceneId.MainScene).Subscribe();
                    break;
                case "MapOpened":
                    // Closing first makes the open a fresh opening even if the map window was
                    // already up.
                    Container.Resolve<BaseUIController>().DoWindowAction(WindowAction.Close, WindowId.MapWindow);
                    Container.Resolve<BaseUIController>().DoWindowAction(WindowAction.Open, WindowId.MapWindow);
                    break;
            }
        }

        [Theory]
        [InlineData("EnteredTown")]
        [InlineData("GameplayFinished")]
        [InlineData("ArtemTapped")]
        [InlineData("WentToTown")]
        [InlineData("KiraMoved")]
        [InlineData("KiraKilled")]
        [InlineData("VeteranDone")]
        [InlineData("ViktorCame")]
        [InlineData("PhilippSpawned")]
        [InlineData("KiraInTown")]
        [InlineData("SceneLoaded")]
        [InlineData("MapOpened")]
        public void TheWatchGoesOnAlongTheContainerWhoseConditionIsMet(string branch)
        {
            Watch();
            Fire(branch);

            // Two more frames after the branch logs give a second branch time to show. Exactly one
            // DebugAction line may exist in the whole log.
            Assert.True(EngineDriver.RunUntil(() => Branches(branch) == 1));
            EngineDriver.Run(2);
            Assert.Single(EngineDriver.Log, l => l.Value.StartsWith("[DebugAction]"));
        }

        [Fact]
        public void AStorableConditionSavesTheStageItsComparatorResumesAt()
        {
            // Started at the watch stage, the met condition must leave the quest saved as in
            // progress at that stage, which a reload of the saves shows.
            Watch(QuestStages.QUEST4_Watch);
            Fire("KiraKilled");
            var saves = Container.Resolve<GameSaveController>();
            saves.Load();

            Assert.Contains(new QuestData { QuestId = QuestIDs.QUEST4, QuestState = QuestState.InProgress, QuestStage = QuestStages.QUEST4_Watch }, saves.PlayerQuests);
        }

        [Fact]
        public void PausingTheQuestPausesItsConditions()
        {
            Watch();
            QuestSystem.SetQuestPaused(QuestIDs.QUEST4, true);
            Tap("artem");
            // A tap while paused must leave the comparator still executing. Only the tap after
            // unpausing takes the branch, which is logged once.
            var waitingWhilePaused = Quest(QuestIDs.QUEST4).CurrentAction.IsCurrentlyExecuting;
            QuestSystem.SetQuestPaused(QuestIDs.QUEST4, false);
            Tap("artem");

            Assert.True(waitingWhilePaused);
            Assert.True(EngineDriver.RunUntil(() => Branches("ArtemTapped") == 1));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AFlaggedConditionIsCheckedWhenAnotherOfItsContainerIsMet(bool artemFirst)
        {
            Watch();
            if (artemFirst)
                Report("town", "artem", true);
            Tap("kira");
            if (!artemFirst)
                Report("town", "artem", true);
            EngineDriver.Run(3);

            // With the entity already reported in town, the tap logs the combined branch once.
            // Reporting it only after the tap logs nothing.
            Assert.Equal(artemFirst ? 1 : 0, Branches("KiraTappedWithArtemInTown"));
        }

        [Fact]
        public void TheWatchGoesOnAgainWhenTheQuestComesBackToIt()
        {
            Watch();
            Tap("artem");
            EngineDriver.RunUntil(() => Branches("ArtemTapped") == 1);
            // After the branch the quest returns to the watch, which must react to a second tap
            // and log the branch a second time.
            Assert.True(EngineDriver.RunUntil(() => Watching));
            Tap("artem");

            Assert.True(EngineDriver.RunUntil(() => Branches("ArtemTapped") == 2));
        }

        [Fact]
        public void AContainerAfterAnUnconnectedOneStillLeadsOn()
        {
            var canvas = QuestSystem.QuestsCanvases.Single(c => c.QuestId == QuestIDs.QUEST4);
            // Clearing the first dynamic port's connections leaves one container unconnected, and
            // the tap container must still lead on.
            canvas.nodes.OfType<ComparatorNode>().Single(n => n.NodeGuid == "watch").dynamicConnectionPorts[0].ClearConnections();
            Watch();
            Tap("artem");

            Assert.True(EngineDriver.RunUntil(() => Branches("ArtemTapped") == 1));
        }
    }
}
