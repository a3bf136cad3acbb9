/*
 * Runs whole quests from start to finish and checks what their actions did along the way: dialog
 * answers and their rewards, entity moves and spawns, pausing, entity states, unlocks, saved
 * progress and statistics logs. Currency rewards are caught through the static RewardCurrency
 * event. This class subscribes to it in the constructor and unsubscribes in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.CurrencySystem;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.States;
using DRARITEC.NodeQuestSystem.QuestActions.Actions;
using DRARITEC.NodeQuestSystem.QuestActions.EntitySystem;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.Core.Saves;
using UnityEngine;
using Xunit;

namespace Game.Tests.Quests
{
    public class QuestActionsTests : QuestTest
    {
        private readonly List<string> _rewards = new List<string>();
        /// <summary>
        /// Kept in a field because removing a handler from an event needs the same delegate that
        /// was added.
        /// </summary>
        private readonly Action<CurrencyId, int> _onReward;

        public QuestActionsTests()
        {
            _onReward = (currency, value) => _rewards.Add(value + " " + currency);
            RewardAction.RewardCurrency += _onReward;
        }

        public override void Dispose()
        {
            // Removed before the base teardown because the event is static and would otherwise
            // keep feeding this list during later tests.
            RewardAction.RewardCurrency -= _onReward;
            base.Dispose();
        }

        /// <summary>
        /// Returns false rather than throwing while the quest has not been created.
        /// </summary>
        private bool Finished(QuestIDs id) => Quest(id)?.QuestData.QuestState == QuestState.Finished;

        [Fact]
        public void TutorialPausesForItsDialogRewardsAYesAndUnlocksKira()
        {
            QuestSystem.StartQuest(null, QuestIDs.QUEST1, QuestStages.None);
            EngineDriver.RunUntil(() => DialogView.CurrentDialogButton != null);
            // Captured while the dialog is up: the first entity is enabled and the second
            // disabled, and the second becomes enabled once the first answer is given.
            var duringDialog = new[] { Entity("artem").enabled, Entity("kira").enabled };
            Answer(0);
            var afterDialog = Entity("kira").enabled;
            EngineDriver.RunUntil(() => Finished(QuestIDs.QUEST1));

            Assert.True(Logged("[DebugAction]: Tutorial started"));
            Assert.True(Logged("[Statistics] Tutorial_Begin"));
            Assert.Equal(new[] { true, false }, duringDialog);
            Assert.True(afterDialog);
            Assert.Equal("Ready to defend the town?", DialogView.DialogButtons[0].Text.text);
            // The first answer takes the rewarded path: 100 Coins, the unlock, the AdvancedAdder
            // branch rather than the Simple one, the finish stage saved as finished, and no second
            // quest created.
            Assert.Equal(new[] { "100 Coins" }, _rewards);
            Assert.Equal(new[] { EntityIDs.Kira }, Container.Resolve<UnlockController>().UnlockedEntities);
            Assert.True(Logged("AdvancedAdder Action"));
            Assert.False(Logged("Simple Action"));
            Assert.Null(Quest(QuestIDs.QUEST2));
            Assert.Equal(QuestStages.QUEST1_Finish, Quest(QuestIDs.QUEST1).QuestData.QuestStage);
            var saves = Container.Resolve<GameSaveController>();
            saves.Load();
            Assert.Contains(new QuestData { QuestId = QuestIDs.QUEST1, QuestState = QuestState.Finished, QuestStage = QuestStages.QUEST1_Finish }, saves.PlayerQuests);
            Assert.True(Logged("[Statistics] Quest_QUEST1_Finish"));
        }

        [Fact]
        public void TutorialWaitsASecondAfterANoAndGivesNoReward()
        {
            QuestSystem.StartQuest(null, QuestIDs.QUEST1, QuestStages.None);
            EngineDriver.RunUntil(() => DialogView.CurrentDialogButton != null);
            Answer(1);
            // Time is taken at the answer so the one-second wait before the Adder log can be
            // measured. The upper bound of 1.1 s allows for frame overshoot.
            var answered = Time.time;
            EngineDriver.RunUntil(() => Logged("Adder Action"));

            Assert.InRange(Time.time - answered, 1f, 1.1f);
            EngineDriver.RunUntil(() => Finished(QuestIDs.QUEST1));
            Assert.True(Logged("Simple Action"));
            Assert.Empty(_rewards);
        }

        [Fact]
        public void FirstFightMovesArtemSpawnsPausesRunsTheGameplayStateAndKillsViktor()
        {
            var states = new List<EntitiesStates>();
            var paused = new List<bool>();
            var viktorAt = new List<Vector3>();
            var entities = Container.Resolve<IEntitiesController>();
            entities.EntityStateFinishExecution += (model, state) => states.Add(state);
            // Every pause or state-execution action records whether the first entity is disabled
            // and where the spawned entity stands at that moment.
            QuestSystem.QuestCurrentActionChanged += (q, action) =>
            {
                if (action is PauseAction || action is StartEntityStateExecutionAction)
                {
                    paused.Add(!Entity("artem").enabled);
                    viktorAt.Add(entities.GetEntityOnLocation(EntityIDs.Viktor).transform.position);
                }
            };

            QuestSystem.StartQuest(null, QuestIDs.QUEST2, QuestStages.None);
            EngineDriver.RunUntil(() => Finished(QuestIDs.QUEST2));

            Assert.Equal(new Vector3(0, 0, 3), Entity("artem").transform.position);
            Assert.Equal(new Vector3(0, 0, 5), entities.GetEntityOnLocation(EntityIDs.Gameplay).transform.position);
            Assert.Equal(new Vector3(0, 1, 3), viktorAt.Distinct().Single());
            Assert.Null(entities.GetEntityOnLocation(EntityIDs.Viktor));
            Assert.Equal(new[] { EntitiesStates.Gameplay_Finish }, states);
            // Three such actions are expected, and only the middle one pauses. The spawned entity
            // is at the same spot in all three and gone once the quest finishes.
            Assert.Equal(new[] { false, true, false }, paused);
            Assert.Equal(QuestStages.QUEST2_Finish, Quest(QuestIDs.QUEST2).QuestData.QuestStage);
        }

        [Fact]
        public void VeteranCountsThreePassesBeforeItsOreReward()
        {
            QuestSystem.StartQuest(null, QuestIDs.QUEST3, QuestStages.None);
            EngineDriver.RunUntil(() => Finished(QuestIDs.QUEST3));

            // Three achievement passes, counted 1 to 3, come with the single 5 Ore reward. The
            // engine time at the finish is expected between 3 and 3.5 seconds.
            Assert.Equal(new[] { "Achievement Action QUEST3 count 1", "Achievement Action QUEST3 count 2", "Achievement Action QUEST3 count 3" },
                EngineDriver.Log.Select(l => l.Value).Where(m => m.StartsWith("Achievement")));
            Assert.InRange(Time.time, 3f, 3.5f);
            Assert.Equal(new[] { "5 Ore" }, _rewards);
        }
    }
}
