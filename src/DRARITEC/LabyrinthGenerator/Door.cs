using UnityEngine;

namespace DRARITEC.LabyrinthGenerator
{
    /// <summary>
    /// A door of a room; a busy door already leads to a neighbour.
    /// </summary>
    public class Door : MonoBehaviour
    {
        [SerializeField]
        private DoorSides _doorSide;

        public DoorSides DoorSide
        {
            get { return _doorSide; }
            set { _doorSide = value; }
        }

        public bool IsBusy { get; set; }

        public DoorSides GetOppositeDoorSide()
        {
            return _doorSide.GetOppositeSide();
        }
    }
}
