using UnityEngine;

namespace DRARITEC.LabyrinthGenerator
{
    /// <summary>
    /// The point of a room that the party walks to.
    /// </summary>
    public class RoomTarget : MonoBehaviour
    {
        public Vector3 PointOnNavmesh
        {
            get { return transform.position; }
        }
    }
}
