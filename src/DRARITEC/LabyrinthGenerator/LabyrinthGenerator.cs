/*
 * Builds a level as a chain of room prefabs joined by bridges, then checks that the navmesh
 * connects its two ends. Generate picks the list of room types, from free-game settings once the
 * location is complete or from the level config otherwise, validates it, places a start room and
 * calls GenerateNeigbour. That method recursively attaches one room per remaining entry through a
 * free door, rotating and moving each new room so its door meets the chosen one.
 * _instantiatedRoomsCount is the shared cursor into the type list, and _doorSidesesQueue records
 * the side of every door used, which IsCycle and GenerateAvailableRooms read to steer the chain's
 * shape. Generate adds to Rooms and the queue without emptying them, so Clear has to run between
 * two generations.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Zenratia;
using DRARITEC.Zenratia.Config;
using DRARITEC.EntitySystem;
using DRARITEC.Generic.Extensions;
using DRARITEC.NodeQuestSystem;
using DRARITEC.Unity.Extensions;
using UnityDI;
using UnityEngine;
using UnityEngine.AI;

namespace DRARITEC.LabyrinthGenerator
{
    public class LabyrinthGenerator : IDependent
    {
        [Dependency] public UserState UserState { get; set; }
        [Dependency] public LocationsConfig LocationsConfig { get; set; }
        [Dependency] public FreeGameConfig FreeGamesConfig { get; set; }
        [Dependency] public IQuestSystem QuestSystem { get; set; }

        public List<Room> Rooms = new List<Room>();

        private List<RoomTypes> _rooms;
        private List<Room> _roomsPrefabs = new List<Room>();
        private int _roomsCount;
        private int _instantiatedRoomsCount;
        private List<DoorSides> _doorSidesesQueue = new List<DoorSides>();

        private GameObject _bridge;
        public NavMeshPath _path = new NavMeshPath();

        private Room _firstRoom;
        private Room _lastRoom;

        private static int MAX_MIMIC_ROOMS_COUNT = 1;
        private static int MAX_BOSS_ROOMS_COUNT = 1;

        /// <summary>
        /// Treats door sides as four values in cyclic order and reports true when the last two
        /// chosen sides and the candidate all step the same way around that cycle, for example a
        /// queue ending in 2, 1 with candidate 0 (cond1), or ending in 1, 2 with candidate 3
        /// (cond2). With fewer than three sides recorded it never reports a cycle.
        /// </summary>
        private bool IsCycle(Door door)
        {
            if (_doorSidesesQueue.Count < 3)
            {
                return false;
            }

            var lastIndex = _doorSidesesQueue.Count - 1;
            bool cond1 = (int) _doorSidesesQueue[lastIndex - 1] == ((int) _doorSidesesQueue[lastIndex] + 1) % 4 &&
                         (int) _doorSidesesQueue[lastIndex] == ((int) door.DoorSide + 1) % 4;
            bool cond2 = ((int) _doorSidesesQueue[lastIndex - 1] + 1) % 4 == (int) _doorSidesesQueue[lastIndex] &&
                         ((int) _doorSidesesQueue[lastIndex] + 1) % 4 == (int) door.DoorSide;
            return cond1 || cond2;
        }

        public void Clear()
        {
            // Each room is cleared before its GameObject is destroyed; Destroy takes effect at the
            // end of the frame, so the objects still exist during this loop.
            foreach (var room in Rooms)
            {
                room.Clear();

                Object.Destroy(room.gameObject);
            }
            Rooms.Clear();
            _doorSidesesQueue.Clear();
        }

        public void Generate(EntityIDs locationId)
        {
            _bridge = Resources.Load<GameObject>("Platforms/SafeBridge");
            // Finds the level whose QuestIDs equals the current scene quest; when none matches,
            // levelSettings is null and the else branch below throws NullReferenceException.
            var levelSettings = LocationsConfig.LocationsSettings.SelectMany(x => x.Scenes)
                .SelectMany(x => x.Levels).FirstOrDefault(x => x.QuestIDs == UserState.CurrentSceneQuestId);
            if (UserState.IsLocationComplete(locationId))
            {
                var freeGame = FreeGamesConfig.FreeGameSettings.FirstOrDefault(p => p.LocationID == locationId);
                // The free game is initialised with the stored tries data before its Rooms list is
                // read.
                freeGame.Init(UserState.GetTriesData(locationId));
                _rooms = freeGame.Rooms;
            }
            else
            {
                _rooms = levelSettings.Rooms.ToList();
            }

            // The length of the type list fixes how many rooms are built, start room included.
            _roomsCount = _rooms.Count;

            ValidateRooms();

            _instantiatedRoomsCount = 0;

            // Prefabs come from the Resources folder Platforms/<locationId>, so each location
            // needs its own set, including at least one start room, or the indexing below throws.
            _roomsPrefabs = Resources.LoadAll<Room>("Platforms/" + locationId).ToList();

            var startRooms = _roomsPrefabs.Where(r => r.IsStartRoom).ToList();
            // The int overload of Random.Range excludes its upper bound, so the index always stays
            // inside the list.
            var startRoom = Object.Instantiate(startRooms[Random.Range(0, startRooms.Count)]);
            // The first entry of the type list describes the start room itself.
            startRoom.HasTreasure = _rooms[_instantiatedRoomsCount] == RoomTypes.Treasure;
            _firstRoom = startRoom;
            startRoom.Init();
            Rooms.Add(startRoom);
            _instantiatedRoomsCount++;
            // The whole chain is built here by recursion before the navmesh is baked.
            GenerateNeigbour(startRoom);

            // Only the start room's NavMeshSurface is baked; the path query then runs from the
            // first room's target to the last room's, with area mask -1 allowing all areas, and a
            // partial or invalid path is only logged.
            startRoom.GetComponent <NavMeshSurface>().BuildNavMesh();
            NavMesh.CalculatePath(_firstRoom.RoomTarget.PointOnNavmesh, _lastRoom.RoomTarget.PointOnNavmesh, -1, _path);

            if (_path.status != NavMeshPathStatus.PathComplete)
            {
                Debug.LogError("No path from start room to the last room");
            }
        }

        private void ValidateRooms()
        {
            // At most one Treasure entry is allowed, checked against MAX_MIMIC_ROOMS_COUNT, at
            // most one Boss entry, and a Boss must be the last entry: a list ending in Boss
            // passes, while one with Boss anywhere else throws.
            if (_rooms.Count(x => x == RoomTypes.Treasure) > MAX_MIMIC_ROOMS_COUNT)
            {
                throw new System.Exception("[LabyrinthGenerator] To many mimic rooms");
            }

            if (_rooms.Count(x => x == RoomTypes.Boss) > MAX_BOSS_ROOMS_COUNT)
            {
                throw new System.Exception("[LabyrinthGenerator] To many boss rooms");
            }

            if (_rooms.Count(x => x == RoomTypes.Boss) > 0 && _rooms.Last() != RoomTypes.Boss)
            {
                throw new System.Exception("[LabyrinthGenerator] Last room is not boss");
            }
        }

        /// <summary>
        /// Places the room for entry _instantiatedRoomsCount next to startRoom and recurses from
        /// it, so recursion depth equals the number of rooms and the base case returns null once
        /// every entry is placed. countRoom starts at 1 and rises with each room; the Tutorial
        /// location uses it as a fixed index into the candidate prefabs.
        /// </summary>
        private Room GenerateNeigbour(Room startRoom, int countRoom = 1)
        {
            if (_instantiatedRoomsCount >= _roomsCount)
            {
                return null;
            }


            // Only free doors are candidates; a random one is redrawn while it would make a cycle,
            // but a room with at most two doors in total accepts it anyway.
            var doorsWithoutCycles = startRoom.Doors.Where(d => !d.IsBusy).ToList();
            Door nextStartDoor;
            do
            {
                nextStartDoor = doorsWithoutCycles.RandomElement();
            } while (IsCycle(nextStartDoor) && startRoom.Doors.Length > 2);

            var bridge = Object.Instantiate(_bridge);
            bridge.transform.SetParent(nextStartDoor.transform);
            bridge.transform.localPosition = Vector3.zero;
            // The side is recorded before the next room is chosen, since GenerateAvailableRooms
            // compares this latest side with the first one.
            _doorSidesesQueue.Add(nextStartDoor.DoorSide);

            var spawnRoomType = _rooms[_instantiatedRoomsCount];
            Room spawnRoom;
            // The final entry ends the chain: a Treasure entry reuses a start-room prefab,
            // anything else takes a Boss prefab, and the room is kept as _lastRoom for the path
            // check.
            if (_instantiatedRoomsCount >= _roomsCount - 1)
            {
                if (spawnRoomType == RoomTypes.Treasure)
                {
                    var startRooms = _roomsPrefabs.Where(r => r.IsStartRoom).ToList();
                    spawnRoom = Object.Instantiate(startRooms[Random.Range(0, startRooms.Count)]);
                }
                else
                {
                    spawnRoom = Object.Instantiate(
                        _roomsPrefabs.FindAll(r => r.RoomType == RoomTypes.Boss).RandomElement());
                }

                _lastRoom = spawnRoom;
            }
            else
            {
                // Middle rooms exclude the prefab of the room being extended, start rooms, and
                // rooms with a single door, so the chain can continue from them.
                var _roomsPrefabsList = _roomsPrefabs.Where(r => r.name != startRoom.gameObject.GetPrefabName()).Where(r => r.Doors.Length > 1 && !r.IsStartRoom).ToList();
                _roomsPrefabsList = GenerateAvailableRooms(_roomsPrefabsList);
                spawnRoom = Object.Instantiate(UserState.CurrentLocationType == EntityIDs.Tutorial
                                     ? _roomsPrefabsList[countRoom]
                                     : _roomsPrefabsList[Random.Range(0, _roomsPrefabsList.Count)]);
                spawnRoom.HasTreasure = _rooms[_instantiatedRoomsCount] == RoomTypes.Treasure;
            }

            spawnRoom.RoomType = spawnRoomType;
            var safeCount = 0;
            // Rotates the new room until one of its doors faces the chosen door and doesn't form a
            // cycle; the pre-increment stops after four turns, one full revolution, even if no
            // door fits.
            while (!spawnRoom.Doors.Any(d => d.DoorSide == nextStartDoor.GetOppositeDoorSide() && !IsCycle(d)) &&
                   ++safeCount <= 4)
            {
                spawnRoom.Rotate();
            }

            // Single throws unless exactly one door sits on the facing side after rotation.
            var spawnRoomDoor = spawnRoom.Doors.Single(d => d.DoorSide == nextStartDoor.GetOppositeDoorSide());

            // Both offsets are measured along each room's own right, up and forward axes and added
            // to the start room's world position so the doors meet: with axes lined up with the
            // world, a start room at (0,0,0) with its door at (5,0,0) and a new room whose door
            // offset is (-5,0,0) puts the new room at (10,0,0).
            var startRoomDoorDelta = GetRelativePosition(startRoom.transform, nextStartDoor.transform.position);
            var spawnRoomDoorDelta = GetRelativePosition(spawnRoom.transform, spawnRoomDoor.transform.position);
            // Marks the new room's door as taken, so it is skipped when GenerateNeigbour extends
            // from this room.
            spawnRoomDoor.IsBusy = true;
            spawnRoom.transform.position = startRoom.transform.position + startRoomDoorDelta - spawnRoomDoorDelta;
            spawnRoom.Init();
            Rooms.Add(spawnRoom);
            _instantiatedRoomsCount++;

            return GenerateNeigbour(spawnRoom, ++countRoom);
        }

        /// <summary>
        /// Projects the offset onto the transform's normalized axes, giving the point in the
        /// origin's rotated frame without its scale: with the origin at (1,0,0) rotated 90 degrees
        /// about Y, the point (1,0,2) gives (-2,0,0).
        /// </summary>
        private static Vector3 GetRelativePosition(Transform origin, Vector3 position)
        {
            var distance = position - origin.position;
            var relativePosition = Vector3.zero;
            relativePosition.x = Vector3.Dot(distance, origin.right.normalized);
            relativePosition.y = Vector3.Dot(distance, origin.up.normalized);
            relativePosition.z = Vector3.Dot(distance, origin.forward.normalized);
            return relativePosition;
        }

        private List<Room> GenerateAvailableRooms(List<Room> roomList)
        {
            // The Tutorial location gets the list unfiltered, because its rooms are picked by
            // index.
            if (UserState.CurrentLocationType == EntityIDs.Tutorial)
            {
                return roomList;
            }

            // Remove rooms which have a door opposite to the first door side
            if (_doorSidesesQueue[_doorSidesesQueue.Count - 1] != _doorSidesesQueue[0])
            {
                // The first recorded side is always present here, because GenerateNeigbour records
                // a side before calling this method.
                roomList = roomList.Where(
                                       p => p.Doors.FirstOrDefault(d => d.DoorSide == _doorSidesesQueue[0].GetOppositeSide()) == null)
                                   .ToList();
            }

            // Increasing chance of free doors
            if (Random.value > 0.5f)
            {
                // Half the time the choice is narrowed to rooms with more than two doors, but only
                // when at least one such room exists, so this step never empties the list.
                var availableRoom = roomList.Where(p => p.Doors.Length > 2).ToList();
                if (availableRoom.Count > 0)
                {
                    roomList = availableRoom;
                }
            }

            return roomList;
        }

        public void OnInjected()
        {

        }
    }
}
