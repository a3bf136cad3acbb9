/*
 * Checks the editor side of quests. Drawing QUEST4's comparator node must bring each condition's
 * fields back within that condition kind's rules. Each quest listed as daily, storyline or
 * achievement must name its location through its first comparator. Canvases and the model keeper
 * are loaded through Unity Resources.
 */
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.NodeQuestSystem.Canvas;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Nodes.Comparators;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using NodeEditorFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests.Quests
{
    public class ConditionViewsTests : EngineTest
    {
        [Fact]
        public void TheComparatorDrawsEachConditionWithTheViewOfItsKindAndItsRules()
        {
            var canvas = Resources.Load<QuestSystemCanvasType>("Quests/QUEST4");
            var watch = canvas.nodes.OfType<ComparatorNode>().Single(n => n.NodeGuid == "watch");
            // Picks the first condition of the given type across all of the node's containers.
            T Condition<T>() => watch.QuestData.ConditionContainers.SelectMany(c => c.Conditions).OfType<T>().First();
            // Each value set here breaks a rule the drawing is expected to restore: a wrong quest
            // id, an amount above 1 with UseGuid on, guids that must end up empty, zero and extra
            // taps, a count above 1 with UseEntityGuid on, and a stage left over after pointing at
            // another quest.
            watch.QuestData.QuestId = QuestIDs.None;
            var kill = Condition<KillEntityCondition>();
            kill.UseGuid = true;
            kill.Amount = 5;
            var finish = Condition<EntityFinishStateCondition>();
            finish.Guid = "gameplay";
            var tap = Condition<EntityInteractedCondition>();
            tap.InteractionAmount = 0;
            tap.TapAmount = 3;
            var stay = Condition<TriggerStayCondition>();
            stay.UseEntityGuid = true;
            stay.EntityCount = 4;
            var enter = Condition<EntityEnterTriggerCountCondition>();
            enter.TriggerGuid = "town";
            var stage = Condition<QuestChangeStageCondition>();
            stage.QuestId = QuestIDs.QUEST2;
            // NodeGUI runs with this canvas as the current one. The finally block resets it so a
            // failed draw does not leave it set for later tests.
            NodeEditor.curNodeCanvas = canvas;
            try
            {
                watch.NodeGUI();
            }
            finally
            {
                NodeEditor.curNodeCanvas = null;
            }

            Assert.Equal(QuestIDs.QUEST4, watch.QuestData.QuestId);
            Assert.Equal(1, kill.Amount);
            Assert.Equal("", finish.Guid);
            Assert.Equal(new[] { 1, 1 }, new[] { tap.InteractionAmount, tap.TapAmount });
            Assert.Equal(1, stay.EntityCount);
            Assert.Equal("", enter.TriggerGuid);
            Assert.Equal(QuestStages.None, stage.QuestStage);
        }

        [Fact]
        public void EachQuestOfTheTaskListNamesItsLocationWhereTaskReadsIt()
        {
            var listed = Resources.Load<QuestModelKeeper>("QuestSystem/QuestModelKeeper").QuestModels
                .Where(m => new[] { QuestTypes.Daily, QuestTypes.Storyline, QuestTypes.Achievement }.Contains(m.QuestType)).Select(m => m.QuestId);
            // Only canvases whose quest is listed are read, ordered by quest id. Each one takes
            // the first node and condition of the exact type, so a canvas lacking either throws
            // instead of yielding a value.
            var locations = Resources.LoadAll<QuestSystemCanvasType>("Quests").Where(q => listed.Contains(q.QuestId)).OrderBy(q => q.QuestId).Select(quest =>
            {
                var conditions = ((ComparatorNode)quest.nodes.Find(n => n.GetType() == typeof(ComparatorNode))).QuestData.ConditionContainers[0].Conditions;
                return ((SelectEntityIdCondition)conditions.Find(c => c.GetType() == typeof(SelectEntityIdCondition))).EntityId;
            });

            Assert.Equal(new[] { EntityIDs.Town, EntityIDs.Town, EntityIDs.Town, EntityIDs.Industrial, EntityIDs.Town }, locations);
        }
    }
}
