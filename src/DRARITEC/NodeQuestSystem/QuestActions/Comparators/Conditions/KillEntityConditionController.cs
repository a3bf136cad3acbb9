/*
 * Condition controller that, while subscribed, counts destructions of the matching entity. It is
 * met when the count reaches Amount or, with IsAll, when no entity of EntityId remains on the
 * location.
 */
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Counts the entity's destructions; with IsAll, met when the last one with the id is gone.
    /// </summary>
    public class KillEntityConditionController : BaseConditionController
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        private KillEntityCondition Data => (KillEntityCondition)Condition;

        public override void Subscribe()
        {
            EntitiesController.EntityDestroyed += OnDestroyed;
        }

        public override void Unsubscribe()
        {
            EntitiesController.EntityDestroyed -= OnDestroyed;
        }

        private void OnDestroyed(EntityFullModel entity)
        {
            if (!IsEntity(entity, Data.UseGuid, Data.Guid, Data.EntityId))
                return;
            Counter++;
            // IsAll looks entities up by EntityId even when matching uses a GUID. Otherwise, with
            // Amount 3, the third matching destruction meets the condition.
            if (Data.IsAll ? EntitiesController.GetEntitiesOnLocation(Data.EntityId).Count == 0 : Counter >= Data.Amount)
                OnConditionFullfilled();
        }
    }
}
