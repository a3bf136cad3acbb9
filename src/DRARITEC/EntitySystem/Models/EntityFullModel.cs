using System;
using DRARITEC.EntitySystem.States;
using UnityEngine;

namespace DRARITEC.EntitySystem.Models
{
    /// <summary>
    /// The saved state of one entity on a location; DataModel carries its id.
    /// </summary>
    [Serializable]
    public class EntityFullModel
    {
        public EntityDataModel DataModel;

        public string EntitiyGuid;

        public string ParentGuid;

        public string LocationId;

        public Vector3 LocalPosition;

        public Quaternion LocalRotation = Quaternion.identity;

        public Vector3 Scale = Vector3.one;

        public EntitiesStates CurrentState;

        public bool RunStateImmediate;
    }
}
