/*
 * Condition controller that, while subscribed, counts state-finish reports for the named state and
 * entity. It is met once the count reaches Amount.
 */
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.EntitySystem.States;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Counts the entities that finish executing the state.
    /// </summary>
    public class EntityFinishStateConditionController : BaseConditionController
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        private EntityFinishStateCondition Data => (EntityFinishStateCondition)Condition;

        public override void Subscribe()
        {
            EntitiesController.EntityStateFinishExecution += OnStateFinished;
        }

        public override void Unsubscribe()
        {
            EntitiesController.EntityStateFinishExecution -= OnStateFinished;
        }

        private void OnStateFinished(EntityFullModel entity, EntitiesStates state)
        {
            // Counter only increments after the state and the entity both match. With Amount 2,
            // the second such finish meets the condition, and an Amount of 0 or 1 is met by the
            // first one.
            if (state == Data.EntityState && IsEntity(entity, Data.UseGuid, Data.Guid, Data.EntityId) && ++Counter >= Data.Amount)
                OnConditionFullfilled();
        }
    }
}
