/*
 * Controller sides of the condition flags. A storable controller exposes a StoreData event and an
 * OnStoreData handler, and a flagged controller exposes a check method.
 */
using System;
using DRARITEC.NodeQuestSystem.Data.Conditions;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    public interface IStorableConditionController
    {
        IStorableCondition StorableCondition { get; }
        event Action StoreData;
        void OnStoreData();
    }
    
    public interface IFlaggedConditionController
    {
        IFlaggedCondition FlaggedCondition { get; }
        void CheckFlaggedCondition();
    }
}
