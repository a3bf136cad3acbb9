using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.NodeQuestSystem;
using DRARITEC.NodeQuestSystem.Quests;
using DRARITEC.NodeQuestSystem.Quests.Model;
using UniRx;
using UnityDI;

namespace DRARITEC.Zenratia.Quests
{
    /// <summary>
    /// The game's quest system: a level's quest is built if needed, handed to the caller and then
    /// started; a level's quest paused by the caller resumes on the frame after the level's Gameplay
    /// entity is spawned, so the level holds its Gameplay before the quest can finish. Aborting it
    /// drops the running quest so that the level can start it again.
    /// </summary>
    public class ZenratiaQuestSystem : QuestSystem
    {
        private Quest _currentQuest;

        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        [Dependency]
        public UserState UserState { get; set; }

        public override void Awake()
        {
            base.Awake();
            EntitiesController.EntitySpawned += model =>
            {
                if (model.DataModel.EntityId == EntityIDs.Gameplay && _currentQuest != null && _currentQuest.IsPaused)
                {
                    var questId = _currentQuest.QuestData.QuestId;
                    Observable.NextFrame().Subscribe(_ => SetQuestPaused(questId, false));
                }
            };
        }

        /// <summary>
        /// onStarted runs before the quest's first step, so a quest paused there waits at its start.
        /// Nothing runs when the quest has no canvas.
        /// </summary>
        public void StartQuest(QuestIDs questId, Action<Quest> onStarted)
        {
            Action start = () =>
            {
                _currentQuest = Quests.FirstOrDefault(x => x.QuestData.QuestId == questId);
                if (_currentQuest == null)
                {
                    return;
                }
                onStarted(_currentQuest);
                StartQuest(null, questId, QuestStages.None);
            };

            if (Quests.Any(x => x.QuestData.QuestId == questId))
            {
                start();
            }
            else
            {
                InitQuests(new List<QuestData> { new QuestData { QuestId = questId } }, start);
            }
        }

        /// <summary>
        /// The level's quest is built paused wherever it is started (the player's quests start it
        /// before its level), so it runs only once its level's Gameplay is spawned.
        /// </summary>
        protected override void SetInitPauseFlag(Quest quest)
        {
            quest.IsPaused = quest.QuestData.QuestId == UserState.CurrentSceneQuestId;
        }

        public void AbortCurrentQuest()
        {
            if (_currentQuest == null)
            {
                return;
            }

            _currentQuest.IsPaused = true;
            _currentQuest.QuestActions.ForEach(a => a.SetActionPaused(true));
            Quests.Remove(_currentQuest);
            _currentQuest = null;
        }
    }
}
