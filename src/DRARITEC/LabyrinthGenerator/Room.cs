using UnityEngine;

namespace DRARITEC.LabyrinthGenerator
{
    /// <summary>
    /// A room prefab of a location. Its doors and target sit under its content, and Rotate turns the
    /// content only, so the room's root keeps its rotation while the generator lines doors up.
    /// </summary>
    public class Room : MonoBehaviour
    {
        [SerializeField]
        private bool _isStartRoom;

        [SerializeField]
        private RoomTypes _roomType;

        [SerializeField]
        private Transform _content;

        [SerializeField]
        private GameObject _treasure;

        public bool IsStartRoom
        {
            get { return _isStartRoom; }
        }

        public bool HasTreasure { get; set; }

        public RoomTypes RoomType
        {
            get { return _roomType; }
            set { _roomType = value; }
        }

        public Door[] Doors
        {
            get { return GetComponentsInChildren<Door>(true); }
        }

        public RoomTarget RoomTarget
        {
            get { return GetComponentInChildren<RoomTarget>(true); }
        }

        public void Init()
        {
            if (_treasure != null)
            {
                _treasure.SetActive(HasTreasure);
            }
        }

        /// <summary>
        /// A quarter turn clockwise: each door moves to the next side.
        /// </summary>
        public void Rotate()
        {
            _content.Rotate(0f, 90f, 0f);
            foreach (var door in Doors)
            {
                door.DoorSide = (DoorSides)(((int)door.DoorSide + 1) % 4);
            }
        }

        public void Clear()
        {
            foreach (var door in Doors)
            {
                door.IsBusy = false;
            }
        }
    }
}
