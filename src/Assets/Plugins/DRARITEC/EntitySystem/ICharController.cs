using UnityEngine;

namespace Assets.Plugins.DRARITEC.EntitySystem
{
    /// <summary>
    /// A character that can be sent to a point.
    /// </summary>
    public interface ICharController
    {
        /// <summary>
        /// Walks to the point, or is put there at once when isTeleport; it has arrived within delta.
        /// </summary>
        void RunToPoint(Vector3 point, bool isTeleport, float delta);
    }
}
