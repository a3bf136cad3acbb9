/*
 * Condition controller that, while subscribed, records the GUIDs of matching entities interacted
 * with in the condition's interaction type. It is met once enough distinct entities are recorded.
 */
using System.Collections.Generic;
using DRARITEC.EntitySystem;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Collects the different entities the player interacts with in the condition's way.
    /// </summary>
    public class EntityInteractedConditionController : BaseConditionController
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        /// <summary>
        /// GUIDs of matching entities already counted. LateInit clears this set along with the base
        /// counter, so each new wait starts empty.
        /// </summary>
        private readonly HashSet<string> _interacted = new HashSet<string>();

        private EntityInteractedCondition Data => (EntityInteractedCondition)Condition;

        public override void LateInit()
        {
            base.LateInit();
            _interacted.Clear();
        }

        public override void Subscribe()
        {
            EntitiesController.EntityInteraction += OnInteraction;
        }

        public override void Unsubscribe()
        {
            EntitiesController.EntityInteraction -= OnInteraction;
        }

        private void OnInteraction(EntityFullModel entity, EntityInteractionType interaction)
        {
            // Add returns false for a GUID already in the set, so with InteractionAmount 2 the
            // sequence A, A, B meets the condition only on B.
            if (interaction == Data.InteractionType && IsEntity(entity, Data.UseGuid, Data.Guid, Data.EntityId)
                && _interacted.Add(entity.EntitiyGuid) && _interacted.Count >= Data.InteractionAmount)
                OnConditionFullfilled();
        }
    }
}
