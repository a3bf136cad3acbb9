/*
 * Builds small quest canvases in code, registers them with the quest system and steps frames to
 * check how quests start, run their steps and meet faults: nodes of a hand-built canvas, dialog
 * and pause steps that end a quest, unlock and spawn steps, saved quests that cannot be built, and
 * editor drawing that resolves a spawner by GUID. Each test connects node outputs to inputs,
 * starts the quest, then reads the current action, the log or the game state after a fixed number
 * of frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Nodes;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.Zenratia;
using QuestData = DRARITEC.NodeQuestSystem.Quests.Model.QuestData;
using NodeEditorFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests.Quests
{
    public class QuestFaultTests : QuestTest
    {
        /// <summary>A node whose action type the test sets.</summary>
        public class TypedNode : DebugNode, IGetActionType
        {
            public Type ActionType;

            /// <summary>
            /// Declared with new, this hides the base method; because the class lists
            /// IGetActionType itself it re-implements the interface, so calls made through the
            /// interface return ActionType.
            /// </summary>
            public new Type GetActionType() => ActionType;
        }

        /// <summary>QUEST62 as a canvas made in code, in place of the shipped one; its start node is returned.</summary>
        private StartQuestNode Quest62(out QuestSystemCanvasType canvas)
        {
            canvas = ScriptableObject.CreateInstance<QuestSystemCanvasType>();
            canvas.QuestId = QuestIDs.QUEST62;
            var start = Node.Create<StartQuestNode>(canvas);
            start.QuestData.QuestId = QuestIDs.QUEST62;
            // Drops any canvas already registered under QUEST62 so the quest system can only find
            // this one.
            QuestSystem.QuestsCanvases.RemoveAll(c => c.QuestId == QuestIDs.QUEST62);
            QuestSystem.QuestsCanvases.Add(canvas);
            return start;
        }

        /// <summary>
        /// Makes a debug step whose message the tests look for in the log to prove the quest got
        /// that far; the caller wires its input.
        /// </summary>
        private DebugNode DebugStep(QuestSystemCanvasType canvas, string message)
        {
            var debug = Node.Create<DebugNode>(canvas);
            debug.QuestData = new DebugNodeData { DebugMessage = message };
            return debug;
        }

        [Fact]
        public void NodesOfACanvasMadeInCodeGetItsQuestWhenTheQuestIsBuilt()
        {
            var canvas = ScriptableObject.CreateInstance<QuestSystemCanvasType>();
            canvas.QuestId = QuestIDs.QUEST62;
            var start = Node.Create<StartQuestNode>(canvas);
            start.QuestData.QuestId = QuestIDs.QUEST62;
            var debug = Node.Create<DebugNode>(canvas);
            debug.QuestData = new DebugNodeData { DebugMessage = "built in code" };
            start.outputKnob.ApplyConnection(debug.inputKnob);
            QuestSystem.QuestsCanvases.RemoveAll(c => c.QuestId == QuestIDs.QUEST62);
            QuestSystem.QuestsCanvases.Add(canvas);

            QuestSystem.StartQuest(null, QuestIDs.QUEST62, QuestStages.None);
            EngineDriver.Step();

            // The debug node was made before the quest existed, so building the quest is expected
            // to stamp its id onto the node.
            Assert.Equal(QuestIDs.QUEST62, debug.QuestId);
            Assert.IsType<DebugAction>(Quest(QuestIDs.QUEST62).CurrentAction);
            Assert.True(Logged("[DebugAction]: built in code"));
        }

        [Fact]
        public void ADialogStepWithNoDialogsEndsAtOnceAndTheQuestGoesOnAlongItsDefaultOutput()
        {
            var canvas = ScriptableObject.CreateInstance<QuestSystemCanvasType>();
            canvas.QuestId = QuestIDs.QUEST62;
            var start = Node.Create<StartQuestNode>(canvas);
            start.QuestData.QuestId = QuestIDs.QUEST62;
            var dialog = Node.Create<DialogNode>(canvas);
            // Refresh gives the dialog its knobs; the first is used below as the default output.
            dialog.Refresh();
            var debug = Node.Create<DebugNode>(canvas);
            debug.QuestData = new DebugNodeData { DebugMessage = "after no dialogs" };
            start.outputKnob.ApplyConnection(dialog.InputKnob);
            dialog.AdvancedKnobs[0].Knob.ApplyConnection(debug.inputKnob);
            QuestSystem.QuestsCanvases.RemoveAll(c => c.QuestId == QuestIDs.QUEST62);
            QuestSystem.QuestsCanvases.Add(canvas);

            QuestSystem.StartQuest(null, QuestIDs.QUEST62, QuestStages.None);
            // Three frames are allowed for the quest to pass start, the empty dialog and the debug
            // step.
            EngineDriver.Run(3);

            Assert.True(Logged("[DebugAction]: after no dialogs"));
        }

        [Fact]
        public void AnErrorWhileTheSavedQuestsAreBuiltIsThrownToTheCaller()
        {
            var start = Quest62(out var canvas);
            var unregistered = Node.Create<TypedNode>(canvas);
            // string is not an action type, and building saved quests is expected to throw this to
            // the caller instead of skipping the quest.
            unregistered.ActionType = typeof(string);
            start.outputKnob.ApplyConnection(unregistered.inputKnob);
            var saved = new List<QuestData> { new QuestData { QuestId = QuestIDs.QUEST62 } };

            Assert.Throws<InvalidOperationException>(() => QuestSystem.StartPlayerQuests(null, saved));
        }

        [Fact]
        public void ASavedQuestWithoutACanvasOrOneThatCannotBeBuiltIsLeftOutAndTheOthersStart()
        {
            var start = Quest62(out var canvas);
            var notAnAction = Node.Create<TypedNode>(canvas);
            // Giving UserState as the action type is expected to make QUEST62 unbuildable, so it
            // is left out when started.
            notAnAction.ActionType = typeof(UserState);
            start.outputKnob.ApplyConnection(notAnAction.inputKnob);
            var completed = 0;

            // QuestIDs.None has no canvas and is only logged, while QUEST3 starts normally; across
            // both calls the completion counter ends at one.
            QuestSystem.StartPlayerQuests(() => completed++, new List<QuestData> { new QuestData { QuestId = QuestIDs.None }, new QuestData { QuestId = QuestIDs.QUEST3 } });
            QuestSystem.StartQuest(() => completed++, QuestIDs.QUEST62, QuestStages.None);

            Assert.Equal(1, completed);
            Assert.IsType<StartAction>(Quest(QuestIDs.QUEST3).CurrentAction);
            Assert.Null(Quest(QuestIDs.QUEST62));
            Assert.True(Logged("Can't get quest canvas for ID None"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ADialogOrPauseStepThatEndsTheQuestFinishesWithTheGamePausedAsItSays(bool pause)
        {
            var start = Quest62(out var canvas);
            // The pause branch uses a pause step set to pause, the other a dialog refreshed with
            // no dialogs; neither has an outgoing connection, so each ends the quest.
            if (pause)
            {
                var node = Node.Create<PauseNode>(canvas);
                node.QuestData.IsPause = true;
                start.outputKnob.ApplyConnection(node.inputKnob);
            }
            else
            {
                var node = Node.Create<DialogNode>(canvas);
                node.Refresh();
                start.outputKnob.ApplyConnection(node.InputKnob);
            }

            QuestSystem.StartQuest(null, QuestIDs.QUEST62, QuestStages.None);
            EngineDriver.Run(3);

            Assert.False(Quest(QuestIDs.QUEST62).CurrentAction.IsCurrentlyExecuting);
            // A disabled "artem" entity is how the paused game shows here, so it must be disabled
            // exactly when the pause step ran.
            Assert.Equal(pause, !Entity("artem").enabled);
        }

        [Fact]
        public void UnlockStepsUnlockEachEntityOfTheirListAndAnEmptyListNone()
        {
            var start = Quest62(out var canvas);
            var both = Node.Create<UnlockEntityNode>(canvas);
            both.QuestData.EntitiesToUnlock.AddRange(new[] { EntityIDs.Kira, EntityIDs.Viktor });
            // Left with its default list, this step must unlock nothing yet still pass the quest
            // on to the debug step.
            var none = Node.Create<UnlockEntityNode>(canvas);
            start.outputKnob.ApplyConnection(both.inputKnob);
            both.outputKnob.ApplyConnection(none.inputKnob);
            none.outputKnob.ApplyConnection(DebugStep(canvas, "unlocked").inputKnob);

            QuestSystem.StartQuest(null, QuestIDs.QUEST62, QuestStages.None);
            EngineDriver.Run(4);

            // The unlocked list must match the first step's list in order, with nothing added by
            // the empty step.
            Assert.Equal(new[] { EntityIDs.Kira, EntityIDs.Viktor }, Container.Resolve<UnlockController>().UnlockedEntities);
            Assert.True(Logged("[DebugAction]: unlocked"));
        }

        [Fact]
        public void ASpawnOverStepMovesTheEntityItSpawnedAndGoesOnWhenItsSpawnerSpawnsNone()
        {
            var entities = Container.Resolve<IEntitiesController>();
            // This earlier Viktor must keep its place, showing that the spawn-over step moves only
            // the entity it spawned.
            var older = entities.SpawnNewEntity(EntityIDs.Viktor, "town");
            var olderAt = older.transform.position;
            var start = Quest62(out var canvas);
            var viktor = Node.Create<SpawnControllerEntityNode>(canvas);
            viktor.QuestData.SpawnerId = EntityIDs.Town;
            viktor.QuestData.EntityToSpawn = EntityIDs.Viktor;
            viktor.QuestData.SpawnOverEntityId = EntityIDs.Artem;
            viktor.QuestData.PositionOffset = Vector3.up;
            var philipp = Node.Create<SpawnControllerEntityNode>(canvas);
            // Industrial is the spawner expected to spawn none; the quest must still go on to the
            // debug step.
            philipp.QuestData.SpawnerId = EntityIDs.Industrial;
            philipp.QuestData.EntityToSpawn = EntityIDs.Philipp;
            start.outputKnob.ApplyConnection(viktor.InputKnob);
            viktor.OutputKnob.ApplyConnection(philipp.InputKnob);
            philipp.OutputKnob.ApplyConnection(DebugStep(canvas, "spawned").inputKnob);

            QuestSystem.StartQuest(null, QuestIDs.QUEST62, QuestStages.None);
            EngineDriver.Run(4);

            // Two Viktors, the older one where it was and the new one at Artem's position plus one
            // unit up.
            Assert.Equal(new[] { olderAt, Entity("artem").transform.position + Vector3.up },
                entities.GetEntitiesOnLocation(EntityIDs.Viktor).Select(v => v.transform.position));
            Assert.True(Logged("[DebugAction]: spawned"));
        }

        [Fact]
        public void ASpawnerPickedByGuidInTheEditorGetsTheIdAndGameObjectNameOfThatSceneEntity()
        {
            var spawn = Node.Create<SpawnEntityNode>(null);
            spawn.QuestData.UseGuid = true;
            spawn.QuestData.SpawnerGuid = "town";
            // Drawing the node with UseGuid on resolves the GUID "town" into the spawner's id and
            // its scene object's name.
            spawn.NodeGUI();

            Assert.Equal(EntityIDs.Town, spawn.QuestData.SpawnerId);
            Assert.Equal("Town", spawn.QuestData.SpawnerGameObjectName);
        }

        [Fact]
        public void QuestsBuiltFromTheirIdsStartAtTheirStartWhenTheirRecordsArePassedBack()
        {
            QuestSystem.InitQuests(new System.Collections.Generic.List<QuestData> { new QuestData { QuestId = QuestIDs.QUEST3 } }, () => { });
            // QuestPairs, the records InitQuests built, are passed straight back; the quest must
            // then sit at its start action and start stage.
            QuestSystem.StartPlayerQuests(null, QuestSystem.QuestPairs);

            Assert.IsType<StartAction>(Quest(QuestIDs.QUEST3).CurrentAction);
            Assert.Equal(QuestStages.QUEST3_Start, Quest(QuestIDs.QUEST3).QuestData.QuestStage);
        }
    }
}
