/*
 * Tracks stay and exit reports for the configured trigger and keeps _isStaying true while at least
 * EntityCount matching entities are reported inside it. An unflagged condition fires on each stay
 * report that qualifies. A flagged one never fires from here; instead the container copies
 * _isStaying into IsConditionFullfilled through CheckFlaggedCondition whenever another condition
 * fires.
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
    /// Follows the trigger's stay reports: the condition holds while enough of the entities stay in
    /// it, until one leaves. A flagged one reports nothing itself; its container checks it.
    /// </summary>
    public class TriggerStayConditionController : BaseConditionController, IFlaggedConditionController
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        private bool _isStaying;

        private TriggerStayCondition Data => (TriggerStayCondition)Condition;

        public IFlaggedCondition FlaggedCondition => Data;

        public override void LateInit()
        {
            base.LateInit();
            // Reset on each run so that a stay seen in an earlier run of the step does not carry
            // over.
            _isStaying = false;
        }

        public override void Subscribe()
        {
            EntitiesController.TriggerEntityStay += OnStay;
            EntitiesController.TriggerEntityExit += OnExit;
        }

        public override void Unsubscribe()
        {
            EntitiesController.TriggerEntityStay -= OnStay;
            EntitiesController.TriggerEntityExit -= OnExit;
        }

        public void CheckFlaggedCondition()
        {
            IsConditionFullfilled = _isStaying;
        }

        private void OnStay(EntityFullModel trigger, List<EntityFullModel> entities)
        {
            if (!IsEntity(trigger, Data.UseTriggerGuid, Data.TriggerGuid, Data.TriggerId))
                return;
            // With IsAnyEntity every reported entity counts; e.g. EntityCount 2 with three
            // matching entities gives 3 >= 2, so the condition holds.
            var staying = Data.IsAnyEntity
                ? entities.Count
                : entities.Count(e => IsEntity(e, Data.UseEntityGuid, Data.EntityGuid, Data.EntityId));
            _isStaying = staying >= Data.EntityCount;
            if (_isStaying && !Data.IsFlagged)
                OnConditionFullfilled();
        }

        private void OnExit(EntityFullModel trigger, List<EntityFullModel> entities)
        {
            // Any exit from this trigger clears the flag, whichever entity left; the next stay
            // report recomputes it.
            if (IsEntity(trigger, Data.UseTriggerGuid, Data.TriggerGuid, Data.TriggerId))
                _isStaying = false;
        }
    }
}
