using System.Linq;
using DRARITEC.EntitySystem.Components;

namespace DRARITEC.EntitySystem.Controllers
{
    /// <summary>
    /// An entity that spawns others at the spawn points (TransformAnchorComponents) of its model, one
    /// per point.
    /// </summary>
    public class SpawnerController : BaseEntityController, ISpawnerController
    {
        public int SpawnItems(EntityIDs entityId, int count)
        {
            var spawned = 0;
            var anchors = EntitySystemTools.GetDataModelById(EntityId).Components.OfType<TransformAnchorComponent>();
            foreach (var anchor in anchors.Take(count))
            {
                if (EntitiesController.SpawnNewEntity(entityId, BaseModel.EntitiyGuid, anchor) != null)
                {
                    spawned++;
                }
            }
            return spawned;
        }
    }
}
