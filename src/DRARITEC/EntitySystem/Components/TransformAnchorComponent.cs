using UnityEngine;

namespace DRARITEC.EntitySystem.Components
{
    /// <summary>
    /// A spawn point: the local pose given to an entity spawned under the entity that holds it.
    /// </summary>
    public class TransformAnchorComponent : BaseEntityComponent
    {
        public Vector3 LocalPosition;

        public Quaternion LocalRotation = Quaternion.identity;

        public Vector3 Scale = Vector3.one;
    }
}
