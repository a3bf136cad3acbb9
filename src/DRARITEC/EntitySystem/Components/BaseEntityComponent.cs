using UnityEngine;

namespace DRARITEC.EntitySystem.Components
{
    /// <summary>
    /// Base of the data components listed in EntityDataModel.Components.
    /// </summary>
    public abstract class BaseEntityComponent : ScriptableObject
    {
    }
}
