/*
 * Condition controller that, while subscribed, listens to the entity controller's trigger enter
 * and exit events. It counts each report from the named trigger that contains the named entity.
 * The Enter and Exit flags choose which of the two events count, and both can be set.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Counts the trigger's enter and exit reports, as the condition asks, that include the entity.
    /// </summary>
    public class EntityEnterTriggerCountConditionController : BaseConditionController
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        private EntityEnterTriggerCountCondition Data => (EntityEnterTriggerCountCondition)Condition;

        public override void Subscribe()
        {
            EntitiesController.TriggerEntityEnter += OnEnter;
            EntitiesController.TriggerEntityExit += OnExit;
        }

        public override void Unsubscribe()
        {
            EntitiesController.TriggerEntityEnter -= OnEnter;
            EntitiesController.TriggerEntityExit -= OnExit;
        }

        private void OnEnter(EntityFullModel trigger, List<EntityFullModel> entities)
        {
            if (Data.Enter)
                Count(trigger, entities);
        }

        private void OnExit(EntityFullModel trigger, List<EntityFullModel> entities)
        {
            if (Data.Exit)
                Count(trigger, entities);
        }

        private void Count(EntityFullModel trigger, List<EntityFullModel> entities)
        {
            // Order matters here: Counter only rises once both the trigger and the entity match.
            // Several matching entities in one report still add just one. With TriggeringAmount 3
            // and Enter set, the third matching enter meets the condition; later reports reach
            // OnConditionFullfilled, which ignores them.
            if (IsEntity(trigger, Data.UseTriggerGuid, Data.TriggerGuid, Data.TriggerId)
                && entities.Any(e => IsEntity(e, Data.UseEntityGuid, Data.EntityGuid, Data.EntityId))
                && ++Counter >= Data.TriggeringAmount)
                OnConditionFullfilled();
        }
    }
}
