/*
 * Covers the quest system's life cycle: loading canvases and models, building quests from a saved
 * list, starting saved or single quests at a stage, advancing one action a frame, and reporting
 * changes through events. Saved builds the QuestData records the loaders take. Several tests count
 * completion callbacks or log lines to prove that a step ran once or not at all.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.QuestActions;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.States;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using UnityEngine;
using Xunit;

namespace Game.Tests.Quests
{
    public class QuestSystemTests : QuestTest
    {
        private static QuestData Saved(QuestIDs id, QuestState state, QuestStages stage = default)
        {
            return new QuestData { QuestId = id, QuestState = state, QuestStage = stage };
        }

        [Fact]
        public void LoadsTheQuestCanvasesWhenItWakes()
        {
            // Seven canvases but six quest models are expected. No quest exists until one is
            // started or built.
            Assert.Equal(new[] { QuestIDs.QUEST1, QuestIDs.QUEST2, QuestIDs.QUEST3, QuestIDs.QUEST4, QuestIDs.QUEST23, QuestIDs.QUEST62, QuestIDs.QUEST5 }, QuestSystem.QuestsCanvases.Select(c => c.QuestId).OrderBy(id => id));
            Assert.Equal(6, QuestSystem.QuestModelKeeper.QuestModels.Count);
            Assert.Empty(QuestSystem.Quests);
        }

        [Fact]
        public void BuildsTheUnfinishedQuestsOfASavedListWithoutStartingThem()
        {
            var completed = false;
            // Only the in-progress entry is built. The finished one is skipped, and the one
            // without a canvas only logs. The callback has already run when InitQuests returns.
            QuestSystem.InitQuests(new List<QuestData>
            {
                Saved(QuestIDs.QUEST1, QuestState.InProgress), Saved(QuestIDs.QUEST2, QuestState.Finished), Saved(QuestIDs.None, QuestState.NotStarted)
            }, () => completed = true);

            Assert.True(completed);
            var quest = Assert.Single(QuestSystem.Quests);
            Assert.Equal("Town defence", quest.QuestModel.QuestName);
            Assert.Equal(14, quest.QuestActions.Count);
            Assert.IsType<DebugAction>(quest.QuestActions.OfType<StartAction>().Single().NextQuestAction);
            // The quest is built but not started, so it has no current action.
            Assert.Null(quest.CurrentAction);
            Assert.True(Logged("[InitQuests] Can't get quest canvas for ID None"));
        }

        [Fact]
        public void StartsThePlayersSavedQuestsAtTheirSavedStages()
        {
            var completed = false;
            // The finished quest is not created. The in-progress one resumes at the
            // SaveStateAction of its saved stage, and the not-started one begins at its
            // StartAction with its start stage recorded.
            QuestSystem.StartPlayerQuests(() => completed = true, new List<QuestData>
            {
                Saved(QuestIDs.QUEST1, QuestState.InProgress, QuestStages.QUEST1_Talk), Saved(QuestIDs.QUEST2, QuestState.Finished),
                Saved(QuestIDs.QUEST3, QuestState.NotStarted)
            });

            Assert.True(completed);
            Assert.Null(Quest(QuestIDs.QUEST2));
            Assert.IsType<SaveStateAction>(Quest(QuestIDs.QUEST1).CurrentAction);
            Assert.IsType<StartAction>(Quest(QuestIDs.QUEST3).CurrentAction);
            Assert.Equal(new[] { QuestStages.QUEST1_Talk, QuestStages.QUEST3_Start }, QuestSystem.QuestPairs.Select(q => q.QuestStage));
            Assert.All(QuestSystem.Quests, q => Assert.True(q.IsCurrentlyRunning));
        }

        [Fact]
        public void StartsOneQuestAtItsStartOrAtAStageOnlyOnce()
        {
            var completed = 0;
            // Four calls but three completion callbacks are expected. Starting QUEST1 from the
            // start after it was resumed does not restart it: after the step it is on its dialog
            // action, and only one Start Action is logged.
            QuestSystem.StartQuest(() => completed++, QuestIDs.QUEST3, QuestStages.None);
            var started = Quest(QuestIDs.QUEST3).CurrentAction;
            QuestSystem.StartQuest(() => completed++, QuestIDs.QUEST1, QuestStages.QUEST1_Talk);
            var resumed = Quest(QuestIDs.QUEST1).CurrentAction;
            EngineDriver.Step();
            QuestSystem.StartQuest(() => completed++, QuestIDs.QUEST1, QuestStages.None);
            QuestSystem.StartQuest(() => completed++, QuestIDs.None, QuestStages.None);

            Assert.Equal(3, completed);
            Assert.IsType<StartAction>(started);
            Assert.IsType<SaveStateAction>(resumed);
            Assert.IsType<ConditionDialogShowAction>(Quest(QuestIDs.QUEST1).CurrentAction);
            Assert.Equal(1, EngineDriver.Log.Count(l => l.Value == "Start Action"));
            Assert.True(Logged("Can't get quest canvas for ID None"));
        }

        [Fact]
        public void AdvancesEachRunningQuestOneStepAFrame()
        {
            QuestSystem.StartQuest(null, QuestIDs.QUEST1, QuestStages.None);
            QuestSystem.StartQuest(null, QuestIDs.QUEST3, QuestStages.None);
            var steps = new List<string>();
            // The pair of action type names is taken before each step, so the first entry is the
            // state right after starting. QUEST3 stays on its delay while QUEST1 moves one action
            // per frame until its dialog holds it.
            for (var frame = 0; frame < 6; frame++)
            {
                steps.Add(Quest(QuestIDs.QUEST1).CurrentAction.GetType().Name + "," + Quest(QuestIDs.QUEST3).CurrentAction.GetType().Name);
                EngineDriver.Step();
            }

            Assert.Equal(new[]
            {
                "StartAction,StartAction", "DebugAction,DelayAction", "SendStatisticsAction,DelayAction",
                "PauseImmuneSetterAction,DelayAction", "DialogShowAction,DelayAction", "DialogShowAction,DelayAction"
            }, steps);
        }

        [Fact]
        public void ReportsStateStageCurrentActionAndPauseChanges()
        {
            var events = new List<string>();
            QuestSystem.QuestStateChanged += (q, state) => events.Add(q.QuestData.QuestId + " " + state);
            QuestSystem.QuestStageChanged += (q, stage) => events.Add(q.QuestData.QuestId + " " + stage);
            QuestSystem.QuestCurrentActionChanged += (q, action) => events.Add(action.GetType().Name);
            // Each pause entry also checks that every action of the quest carries the same pause
            // flag.
            QuestSystem.QuestSetPause += (q, paused) => events.Add("paused " + paused + " " + q.QuestActions.All(a => a.IsPaused == paused));

            QuestSystem.StartQuest(null, QuestIDs.QUEST3, QuestStages.None);
            QuestSystem.SetQuestPaused(QuestIDs.QUEST3, true);
            // Five frames while paused add no event between the two pause entries. The expected
            // list has the start triple twice, around the pause pair, and ends with the explicit
            // stage and then the state.
            EngineDriver.Run(5);
            QuestSystem.SetQuestPaused(QuestIDs.QUEST3, false);
            QuestSystem.SetQuestState(QuestIDs.None, QuestState.Finished);
            QuestSystem.SetQuestStage(QuestIDs.QUEST3, QuestStages.QUEST3_Finish);
            QuestSystem.SetQuestState(QuestIDs.QUEST3, QuestState.Finished);

            Assert.Equal(new[]
            {
                "StartAction", "QUEST3 QUEST3_Start", "QUEST3 InProgress", "paused True True",
                "paused False True", "StartAction", "QUEST3 QUEST3_Start", "QUEST3 InProgress",
                "QUEST3 QUEST3_Finish", "QUEST3 Finished"
            }, events);
            // QuestPairs ends up with one record, marked Finished.
            Assert.Equal(new[] { QuestState.Finished }, QuestSystem.QuestPairs.Select(q => q.QuestState));
        }
    }
}
