using System.Collections.Generic;

namespace DRARITEC.EntitySystem.Controllers
{
    /// <summary>
    /// The location the entities live on: the registered entities, the root new entities go under and
    /// the scene id their models are saved with.
    /// </summary>
    public interface ILocationController
    {
        List<BaseEntityController> EntitiesOnLocation { get; }

        string CurrentSceneId { get; }

        BaseEntityController LocationEntitiesRoot { get; }
    }
}
