using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.EntitySystem
{
    /// <summary>
    /// The models of one EntityType, loaded from Resources/EntitySystem/{type}Model.
    /// </summary>
    public class EntitiesModelKeeper : ScriptableObject
    {
        public List<EntityDataModel> EntitiesModels = new List<EntityDataModel>();
    }
}
