using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.NodeQuestSystem.Nodes;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using DRARITEC.NodeQuestSystem.Quests;
using QuestData = DRARITEC.NodeQuestSystem.Quests.Model.QuestData;
using NodeEditorFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests.Quests
{
    /// <summary>
    /// Builds a quest canvas in code and checks it runs like a loaded one, and how the quest system
    /// handles faulty input.
    /// </summary>
    public class QuestFaultTests : QuestTest
    {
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
            // Drops the QUEST62 canvas loaded on wake, so the code-built canvas is the only one
            // found for that id.
            QuestSystem.QuestsCanvases.RemoveAll(c => c.QuestId == QuestIDs.QUEST62);
            QuestSystem.QuestsCanvases.Add(canvas);

            QuestSystem.StartQuest(null, QuestIDs.QUEST62, QuestStages.None);
            EngineDriver.Step();

            // The debug node was given no quest id; it must get the canvas's id when the quest is
            // built.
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
            // Refresh runs before the dialog's knob at index 0 is taken for the connection below.
            dialog.Refresh();
            var debug = Node.Create<DebugNode>(canvas);
            debug.QuestData = new DebugNodeData { DebugMessage = "after no dialogs" };
            start.outputKnob.ApplyConnection(dialog.InputKnob);
            dialog.AdvancedKnobs[0].Knob.ApplyConnection(debug.inputKnob);
            QuestSystem.QuestsCanvases.RemoveAll(c => c.QuestId == QuestIDs.QUEST62);
            QuestSystem.QuestsCanvases.Add(canvas);

            QuestSystem.StartQuest(null, QuestIDs.QUEST62, QuestStages.None);
            // A quest advances one step a frame, so it needs several frames to go from start
            // through the empty dialog to the debug node.
            EngineDriver.Run(3);

            Assert.True(Logged("[DebugAction]: after no dialogs"));
        }

        [Fact]
        public void AnErrorWhileTheSavedQuestsAreBuiltIsThrownToTheCaller()
        {
            // A record with id None makes StartPlayerQuests throw, whereas InitQuests logs a None
            // id and skips it.
            var saved = new System.Collections.Generic.List<QuestData> { new QuestData { QuestId = QuestIDs.None } };

            Assert.Throws<System.NullReferenceException>(() => QuestSystem.StartPlayerQuests(null, saved));
        }

        [Fact]
        public void ASpawnerPickedByGuidInTheEditorGetsTheIdAndGameObjectNameOfThatSceneEntity()
        {
            var spawn = Node.Create<SpawnEntityNode>(null);
            spawn.QuestData.UseGuid = true;
            spawn.QuestData.SpawnerGuid = "town";
            // The node has no canvas; NodeGUI alone fills in the id and the GameObject name from
            // the GUID.
            spawn.NodeGUI();

            Assert.Equal(EntityIDs.Town, spawn.QuestData.SpawnerId);
            Assert.Equal("Town", spawn.QuestData.SpawnerGameObjectName);
        }

        [Fact]
        public void QuestsBuiltFromTheirIdsStartAtTheirStartWhenTheirRecordsArePassedBack()
        {
            QuestSystem.InitQuests(new System.Collections.Generic.List<QuestData> { new QuestData { QuestId = QuestIDs.QUEST3 } }, () => { });
            // QuestPairs, filled by InitQuests, goes straight back in as the saved list.
            QuestSystem.StartPlayerQuests(null, QuestSystem.QuestPairs);

            Assert.IsType<StartAction>(Quest(QuestIDs.QUEST3).CurrentAction);
            Assert.Equal(QuestStages.QUEST3_Start, Quest(QuestIDs.QUEST3).QuestData.QuestStage);
        }
    }
}
