/*
 * Exposes a quest stage and whether saving is active.
 */
using DRARITEC.NodeQuestSystem.Quests;

namespace DRARITEC.NodeQuestSystem.QuestActions.States
{
    public interface IStateAction
    {
        QuestStages QuestStage { get; }
        bool IsSaveActive { get; }
    }
}
