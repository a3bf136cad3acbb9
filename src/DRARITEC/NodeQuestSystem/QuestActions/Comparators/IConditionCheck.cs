/*
 * A fulfilled flag, an event carrying the condition controller, and its trigger method.
 */
using System;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators
{
    public interface IConditionCheck
    {
        bool IsConditionFullfilled { get; set; }
        event Action<Conditions.BaseConditionController> ConditionFullfilled;
        void OnConditionFullfilled();
    }
}
