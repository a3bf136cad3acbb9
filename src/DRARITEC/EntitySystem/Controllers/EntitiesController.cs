using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem.Models;

namespace DRARITEC.EntitySystem.Controllers
{
    /// <summary>
    /// The entities controller the game injects. Its save holds the models of the entities found on the
    /// location at the last validation.
    /// </summary>
    public class EntitiesController : BaseEntitiesController
    {
        private List<EntityFullModel> _savedModels = new List<EntityFullModel>();

        public override EntityFullModel GetEntityFromSave(EntityIDs entityId)
        {
            return _savedModels.FirstOrDefault(x => x.DataModel.EntityId == entityId);
        }

        public override EntityFullModel GetEntityFromSave(string guid)
        {
            return _savedModels.FirstOrDefault(x => x.EntitiyGuid == guid);
        }

        public override List<EntityFullModel> GetEntitiesFromSave(EntityIDs entityId)
        {
            return _savedModels.Where(x => x.DataModel.EntityId == entityId).ToList();
        }

        /// <summary>
        /// Drops destroyed entities from the location and saves the models and poses of the others.
        /// </summary>
        public void ValidateEntitiesOnLocation()
        {
            LocationController.EntitiesOnLocation.RemoveAll(x => x == null);
            foreach (var entity in LocationController.EntitiesOnLocation)
            {
                entity.UpdatePositionInfo();
            }

            _savedModels = LocationController.EntitiesOnLocation.Select(x => x.BaseModel).ToList();
        }
    }
}
