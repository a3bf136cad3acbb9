/*
 * Fires the condition when the quest system reports that the quest with the configured id has
 * entered the configured stage. With IsAlreadyInStage set, CheckOnInit also searches the current
 * quests, so a quest already at that stage counts at once.
 */
using System.Linq;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using DRARITEC.NodeQuestSystem.Quests;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Met when the quest moves to the stage, or at once with IsAlreadyInStage when it is there.
    /// </summary>
    public class QuestChangeStageConditionController : BaseConditionController
    {
        [Dependency]
        public IQuestSystem QuestSystem { get; set; }

        private QuestChangeStageCondition Data => (QuestChangeStageCondition)Condition;

        public override void Subscribe()
        {
            QuestSystem.QuestStageChanged += OnStageChanged;
        }

        public override void Unsubscribe()
        {
            QuestSystem.QuestStageChanged -= OnStageChanged;
        }

        public override void CheckOnInit()
        {
            // Stages compare by name, so a quest matches only when its id and its stage name both
            // agree with the data.
            if (Data.IsAlreadyInStage
                && QuestSystem.Quests.Any(q => q.QuestData.QuestId == Data.QuestId && q.QuestData.QuestStage == Data.QuestStage))
                OnConditionFullfilled();
        }

        private void OnStageChanged(Quest quest, QuestStages stage)
        {
            if (quest.QuestData.QuestId == Data.QuestId && stage == Data.QuestStage)
                OnConditionFullfilled();
        }
    }
}
