/*
 * A condition check for a container: a fulfilled flag and event, a store-data event and handler,
 * and unsubscribing all conditions.
 */
using System;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators
{
    public interface IConditionContainerCheck
    {
        bool IsConditionFullfilled { get; set; }
        event Action<ContainerController> ConditionFullfilled;
        void OnConditionFullfilled();
        void UnsubscribeAllConditions();
        event Action ConditionStoreData;
        void OnConditionStoreData();
    }
}
