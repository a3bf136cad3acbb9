/*
 * Drives the LabyrinthGenerator for the Town's second level and for other locations. Rooms come in
 * order with the boss last, and each room is joined to the previous one at a shared door position
 * on opposite sides. Generation repeats after Clear, and rooms exist only while a level is loaded.
 * AssertDoorToDoor and Exit read the chain through door markers: the busy entry door, and the door
 * holding the SafeBridge clone.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.EntitySystem;
using DRARITEC.LabyrinthGenerator;
using DRARITEC.UI;
using DRARITEC.Zenratia.UI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Labyrinth = DRARITEC.LabyrinthGenerator.LabyrinthGenerator;

namespace Game.Tests.Game
{
    /// <summary>The Town's second level (rooms Normal, Normal, Treasure, Boss) to be generated.</summary>
    public class LabyrinthTests : GameTest
    {
        private readonly Labyrinth _labyrinth;

        public LabyrinthTests() : base("{\"CurrentSceneQuestId\": \"QUEST23\"}")
        {
            _labyrinth = Container.Resolve<Labyrinth>();
        }

        /// <summary>Each room after the first enters through a busy door at the door of the room before that holds the bridge.</summary>
        private void AssertDoorToDoor()
        {
            for (var i = 1; i < _labyrinth.Rooms.Count; i++)
            {
                // Single also fails when a room has more than one busy door or more than one
                // bridge.
                var entry = _labyrinth.Rooms[i].Doors.Single(d => d.IsBusy);
                var exit = _labyrinth.Rooms[i - 1].Doors.Single(d => d.transform.Find("SafeBridge(Clone)") != null);
                // The two doors must coincide within a thousandth of a unit, and the entry must
                // face opposite the exit.
                Assert.True(Vector3.Distance(entry.transform.position, exit.transform.position) < 0.001f);
                Assert.Equal(exit.DoorSide, entry.GetOppositeDoorSide());
            }
        }

        [Fact]
        public void PlacesTheLevelsRoomsDoorToDoorWithTheBossLastAndPlacesThemAgainAfterAClear()
        {
            _labyrinth.Generate(EntityIDs.Town);
            var first = _labyrinth.Rooms.ToList();

            Assert.Equal(4, first.Count);
            Assert.True(first[0].IsStartRoom);
            // Only the third room, the Treasure one, shows an active treasure. Rooms without that
            // child count as false.
            Assert.Equal(new[] { false, false, true, false }, first.Select(r => r.transform.Find("Content/Treasure")?.gameObject.activeSelf ?? false));
            Assert.Equal(RoomTypes.Boss, first[3].RoomType);
            AssertDoorToDoor();
            // The labyrinth's navigation path across the rooms must be complete.
            Assert.Equal(NavMeshPathStatus.PathComplete, _labyrinth._path.status);

            _labyrinth.Clear();
            // The step lets the destroyed rooms actually go before the next Generate.
            EngineDriver.Step();
            _labyrinth.Generate(EntityIDs.Town);

            // A destroyed Unity object converts to false, so every room of the first layout must
            // be gone.
            Assert.All(first, r => Assert.False(r));
            Assert.Equal(4, _labyrinth.Rooms.Count);
            AssertDoorToDoor();
            Assert.DoesNotContain(EngineDriver.Log, l => l.Key == LogType.Error || l.Key == LogType.Exception);
        }

        [Fact]
        public void ALevelLoadPlacesItsLocationsRoomsWhichLeavingTheLevelTakesAway()
        {
            // Joins the room types of every Room in the scene, giving an empty string when none is
            // placed.
            string Placed() => string.Join(",", Object.FindObjectsOfType<Room>().Select(r => r.RoomType));
            var seen = new List<string>();
            SelectOnMap(Town);
            Run(() => Game.Gameplay != null);
            seen.Add(Placed());
            Click(Ui.GetOpenedWindow(WindowId.GameHUD), "Exit");
            EngineDriver.Step();
            seen.Add(Placed());
            SelectOnMap(Town);
            Run(() => Game.Gameplay != null);
            seen.Add(Placed());
            Run(() => Ui.GetOpenedWindow<ResultWindow>() != null);
            Click(Ui.GetOpenedWindow<ResultWindow>(), "Map");
            EngineDriver.Step();
            seen.Add(Placed());

            // Rooms exist only while a level is loaded, whether it was left through the HUD's Exit
            // or through the result window's Map.
            Assert.Equal(new[] { "Normal,Normal,Treasure,Boss", "", "Normal,Normal,Treasure,Boss", "" }, seen);
        }

        /// <summary>The side of the room's door that holds the bridge to the next room.</summary>
        private DoorSides Exit(int room) => _labyrinth.Rooms[room].Doors.Single(d => d.transform.Find("SafeBridge(Clone)") != null).DoorSide;

        [Fact]
        public void AMiddleRoomNeverRepeatsThePrefabOfTheRoomBeforeItNorFacesBackOnceTheChainTurns()
        {
            // Thirty generations are checked, and each one is cleared before the next.
            for (var i = 0; i < 30; i++)
            {
                _labyrinth.Generate(EntityIDs.Town);
                // Equal clone names mean the same prefab, so room 2 must not repeat room 1.
                Assert.NotEqual(_labyrinth.Rooms[1].name, _labyrinth.Rooms[2].name);
                var prefab = Resources.Load<Room>("Platforms/Town/" + _labyrinth.Rooms[2].name.Replace("(Clone)", ""));
                // Only when room 1 leaves by a different side than room 0 must room 2's prefab
                // lack a door on the side opposite room 0's exit.
                if (Exit(1) != Exit(0))
                {
                    Assert.DoesNotContain(prefab.Doors, d => d.DoorSide == Exit(0).GetOppositeSide());
                }
                _labyrinth.Clear();
            }
        }

        [Fact]
        public void AFinishedLocationPlaysTheFreeGameLayoutOfItsTries()
        {
            // With both Town quests completed and a free game recorded, the layout becomes Normal,
            // Treasure, Normal, Boss instead of the quest's Normal, Normal, Treasure, Boss.
            UserState.GameProgressState.CompletedQuests.AddRange(new[] { DRARITEC.NodeQuestSystem.Quests.QuestIDs.QUEST2, DRARITEC.NodeQuestSystem.Quests.QuestIDs.QUEST23 });
            UserState.CompleteFreeGame(EntityIDs.Town);

            _labyrinth.Generate(EntityIDs.Town);

            Assert.Equal(new[] { RoomTypes.Normal, RoomTypes.Treasure, RoomTypes.Normal, RoomTypes.Boss }, _labyrinth.Rooms.Select(r => r.RoomType));
        }

        [Theory]
        [InlineData("QUEST1", EntityIDs.Tutorial, 2)]
        [InlineData("QUEST62", EntityIDs.Industrial, 4)]
        public void EveryLocationHasTheRoomsItsLevelsNeed(string quest, EntityIDs location, int rooms)
        {
            // The quest id from the inline data is parsed into QuestIDs, which sets the level that
            // the location generates.
            UserState.GameProgressState.CurrentSceneQuestId = System.Enum.Parse<DRARITEC.NodeQuestSystem.Quests.QuestIDs>(quest);

            _labyrinth.Generate(location);

            Assert.Equal(rooms, _labyrinth.Rooms.Count);
            Assert.Equal(RoomTypes.Boss, _labyrinth.Rooms.Last().RoomType);
            AssertDoorToDoor();
        }
    }
}
