using DRARITEC.EntitySystem.Components;
using UnityEngine;

namespace Assets.Plugins.DRARITEC.EntitySystem
{
    /// <summary>
    /// An entity holding waypoint anchors.
    /// </summary>
    public interface IWaypoinyController
    {
        Vector3 GetWorldPoint(WaypointAnchorComponent anchor);
    }
}
