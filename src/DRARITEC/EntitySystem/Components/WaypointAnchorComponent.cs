/*
 * Data component holding one position, which IWaypoinyController.GetWorldPoint turns into a world
 * point.
 */
using UnityEngine;

namespace DRARITEC.EntitySystem.Components
{
    public class WaypointAnchorComponent : BaseEntityComponent
    {
        public Vector3 Position;
    }
}
