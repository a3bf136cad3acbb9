/*
 * Fires the condition when the entities controller reports a spawn that the base class's IsEntity
 * matches against the data's UseGuid, Guid and EntityId. Only spawns reported while subscribed are
 * checked here.
 */
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Met when the entity is spawned.
    /// </summary>
    public class SpawnEntityConditionController : BaseConditionController
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        private SpawnEntityCondition Data => (SpawnEntityCondition)Condition;

        public override void Subscribe()
        {
            EntitiesController.EntitySpawned += OnSpawned;
        }

        public override void Unsubscribe()
        {
            EntitiesController.EntitySpawned -= OnSpawned;
        }

        private void OnSpawned(EntityFullModel entity)
        {
            if (IsEntity(entity, Data.UseGuid, Data.Guid, Data.EntityId))
                OnConditionFullfilled();
        }
    }
}
