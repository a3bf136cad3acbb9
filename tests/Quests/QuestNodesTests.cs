/*
 * Checks quest editor nodes: the default data and colour each gets when created, that copying
 * parameters gives separate data, and what drawing a node's panel changes, such as filling in the
 * canvas's quest and stages, clearing fields the chosen mode does not use, rebuilding ports and
 * handling add and delete buttons. Tests that load the QUEST1 canvas make it the editor's current
 * canvas and clear that in finally, and a test that alters a shared entity data model undoes it
 * the same way.
 */
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Components;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Data.EntitySystem;
using DRARITEC.NodeQuestSystem.Nodes;
using DRARITEC.NodeQuestSystem.Nodes.Actions;
using DRARITEC.NodeQuestSystem.Nodes.Adders;
using DRARITEC.NodeQuestSystem.Nodes.Conditions;
using DRARITEC.NodeQuestSystem.Quests;
using NodeEditorFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests.Quests
{
    public class QuestNodesTests : EngineTest
    {
        [Fact]
        public void NodesCreatedInTheEditorGetTheirDefaultDataAndColour()
        {
            var finish = Node.Create<FinishQuestNode>(null);
            var activate = Node.Create<ActivateQuestNode>(null);
            var adder = Node.Create<AdvancedAdderNode>(null);
            var debug = Node.Create<DebugNode>(null);
            var note = Node.Create<NoteNode>(null);

            Assert.Equal(Color.red, finish.backgroundColor);
            Assert.Equal("New Finish", finish.QuestData.Comment);
            Assert.Equal(QuestIDs.None, activate.QuestData.QuestToActivate);
            Assert.Equal("New Activate Quest", activate.QuestData.Comment);
            Assert.Empty(adder.AdvancedKnobs);
            Assert.Equal(Color.green, adder.backgroundColor);
            Assert.Equal((Color)new Color32(0xFF, 0xA4, 0x20, 0xFF), debug.backgroundColor);
            Assert.Equal((Color)new Color32(214, 154, 218, 255), note.backgroundColor);
        }

        [Fact]
        public void CopyParamsGivesTheCopyItsOwnData()
        {
            var source = Node.Create<StartEntityStateExecutionNode>(null);
            source.QuestData.EntityExecutionPairs.Add(new EntityExecutionPair { EntityId = EntityIDs.Gameplay, Amount = 2 });
            var copy = Node.Create<StartEntityStateExecutionNode>(null);
            copy.CopyParams(source);
            // Changing the copy's pair after CopyParams must leave the source's amount at 2, so
            // the pairs are not shared.
            copy.QuestData.EntityExecutionPairs[0].Amount = 0;

            Assert.Equal(EntityIDs.Gameplay, copy.QuestData.EntityExecutionPairs[0].EntityId);
            Assert.Equal(2, source.QuestData.EntityExecutionPairs[0].Amount);
        }

        [Fact]
        public void PanelsTakeTheCanvasQuestRebuildTheirPortsAndClearWhatTheChosenModeDoesNotUse()
        {
            var canvas = Resources.Load<QuestSystemCanvasType>("Quests/QUEST1");
            // Made current so that drawing the panels can read the canvas's quest.
            NodeEditor.curNodeCanvas = canvas;
            try
            {
                var finish = canvas.nodes.OfType<FinishQuestNode>().Single();
                var save = canvas.nodes.OfType<SaveStateQuestNode>().Single();
                // Ids and the finish stage are blanked so the asserts show the panels filling them
                // in from the canvas, QUEST1 and QUEST1_Finish.
                finish.QuestData.QuestId = save.QuestData.QuestId = QuestIDs.None;
                finish.QuestData.QuestStage = QuestStages.None;
                var spawn = Node.Create<SpawnEntityNode>(canvas);
                // A GUID on a spawner not in GUID mode is expected to be cleared by drawing.
                spawn.QuestData.SpawnerGuid = "town";
                var execute = Node.Create<StartEntityStateExecutionNode>(canvas);
                // After drawing, the GUID-mode pair keeps "kira" with its amount set to 1, and the
                // other loses its GUID but keeps amount 3.
                execute.QuestData.EntityExecutionPairs.Add(new EntityExecutionPair { UseGuid = true, Guid = "kira", Amount = 3 });
                execute.QuestData.EntityExecutionPairs.Add(new EntityExecutionPair { Guid = "kira", Amount = 3 });
                var dialog = canvas.nodes.OfType<DialogNode>().Single();
                var newDialog = Node.Create<DialogNode>(canvas);
                var join = canvas.nodes.OfType<AdvancedAdderNode>().Single();
                foreach (var node in new Node[] { finish, save, spawn, execute, newDialog, dialog, join, canvas.nodes.OfType<PauseImmuneSetterNode>().Single() })
                {
                    node.NodeGUI();
                }

                Assert.Equal(QuestIDs.QUEST1, finish.QuestData.QuestId);
                Assert.Equal(QuestStages.QUEST1_Finish, finish.QuestData.QuestStage);
                Assert.Equal(QuestIDs.QUEST1, save.QuestData.QuestId);
                Assert.Equal(QuestStages.QUEST1_Talk, save.QuestData.QuestStage);
                Assert.Equal("", spawn.QuestData.SpawnerGuid);
                Assert.Equal(new[] { 1, 3 }, execute.QuestData.EntityExecutionPairs.Select(p => p.Amount));
                Assert.Equal(new[] { "kira", "" }, execute.QuestData.EntityExecutionPairs.Select(p => p.Guid));
                // A fresh dialog ends with one dynamic port, the loaded one keeps its two knobs,
                // and the join's inputs carry the labels Input 1 and Input 2.
                Assert.Single(newDialog.dynamicConnectionPorts);
                Assert.Equal(2, dialog.AdvancedKnobs.Count);
                Assert.Equal(new[] { "Input 1", "Input 2" }, join.AdvancedKnobs.Select(k => k.KnobLabel));
            }
            finally
            {
                // Cleared so later tests do not draw against this canvas.
                NodeEditor.curNodeCanvas = null;
            }
        }

        [Fact]
        public void TheGoToPointNodeAndConditionOfferTheWaypointsAndResetAnAnchorIndexPastTheWaypointsAnchors()
        {
            var town = EntitySystemTools.GetDataModelById(EntityIDs.Town);
            // Two anchors give valid waypoint numbers 0 and 1, so the 2 set below lies past them.
            town.Components.Add(ScriptableObject.CreateInstance<WaypointAnchorComponent>());
            town.Components.Add(ScriptableObject.CreateInstance<WaypointAnchorComponent>());
            try
            {
                var goTo = Node.Create<GoToPointNode>(null);
                goTo.QuestData.Waypoint = EntityIDs.Town;
                goTo.QuestData.WaypointNumber = 2;
                goTo.NodeGUI();
                var view = new GoToPointConditionView();
                view.Init(new GoToPointCondition { Waypoint = EntityIDs.Town, WaypointNumber = 2 });
                view.Refresh();

                // Both the node panel and the condition view reset the out-of-range number to 0.
                Assert.Equal(0, goTo.QuestData.WaypointNumber);
                Assert.Equal(0, view.Condition.WaypointNumber);
            }
            finally
            {
                // The data model is shared, so the added anchors are removed even when an assert
                // fails.
                town.Components.RemoveAll(c => c is WaypointAnchorComponent);
            }
        }

        [Fact]
        public void AnAdvancedAdderLoadedWithoutInputsGetsOneFromItsAddButton()
        {
            // CreateInstance skips Node.Create, giving an adder with no inputs at all.
            var adder = ScriptableObject.CreateInstance<AdvancedAdderNode>();
            // Makes the next draw treat the button labelled "Add input knob" as pressed.
            GUILayout.PressedButton = "Add input knob";
            adder.NodeGUI();

            // One press yields one knob labelled Input 1 and one matching dynamic port.
            Assert.Equal("Input 1", Assert.Single(adder.AdvancedKnobs).KnobLabel);
            Assert.Single(adder.dynamicConnectionPorts);
        }

        [Fact]
        public void ADialogWithButtonsClosesItsGroupsAndDeletingItTakesItsButtonOutputsWithTheirConnections()
        {
            var canvas = Resources.Load<QuestSystemCanvasType>("Quests/QUEST1");
            NodeEditor.curNodeCanvas = canvas;
            try
            {
                var dialog = canvas.nodes.OfType<DialogNode>().Single();
                // Copied before drawing because the delete changes dynamicConnectionPorts.
                var outputs = dialog.dynamicConnectionPorts.ToList();
                var open = GUILayout.OpenGroups;
                dialog.NodeGUI();
                var openAfterDraw = GUILayout.OpenGroups;
                GUILayout.PressedButton = "Delete";
                dialog.NodeGUI();

                // A draw must close every layout group it opens, so the open count is the same
                // before and after.
                Assert.Equal(open, openAfterDraw);
                Assert.Empty(dialog.QuestData.Dialogs);
                Assert.Equal(2, outputs.Count);
                // Deleting removes the dialogs and both button outputs, each left without a
                // connection.
                Assert.All(outputs, o => Assert.False(o.connected()));
                Assert.Empty(dialog.dynamicConnectionPorts.Intersect(outputs));
            }
            finally
            {
                NodeEditor.curNodeCanvas = null;
            }
        }
    }
}
