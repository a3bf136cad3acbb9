using DRARITEC.EntitySystem.Controllers;
using DRARITEC.EntitySystem.Models;
using DRARITEC.NodeQuestSystem.Data.Conditions;
using UnityDI;

namespace DRARITEC.NodeQuestSystem.QuestActions.Comparators.Conditions
{
    /// <summary>
    /// Met while an entity with the id, such as the quest's location, is on the location or once it
    /// appears there.
    /// </summary>
    public class SelectEntityIdConditionController : BaseConditionController
    {
        [Dependency]
        public IEntitiesController EntitiesController { get; set; }

        private SelectEntityIdCondition Data => (SelectEntityIdCondition)Condition;

        public override void Subscribe()
        {
            EntitiesController.EntitySpawned += OnSpawned;
        }

        public override void Unsubscribe()
        {
            EntitiesController.EntitySpawned -= OnSpawned;
        }

        public override void CheckOnInit()
        {
            if (EntitiesController.GetEntityOnLocation(Data.EntityId) != null)
                OnConditionFullfilled();
        }

        private void OnSpawned(EntityFullModel entity)
        {
            if (entity.DataModel.EntityId == Data.EntityId)
                OnConditionFullfilled();
        }
    }
}
