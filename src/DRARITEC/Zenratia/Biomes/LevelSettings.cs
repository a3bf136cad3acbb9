using System;
using System.Collections.Generic;
using DRARITEC.LabyrinthGenerator;
using DRARITEC.NodeQuestSystem.Quests;

namespace DRARITEC.Zenratia.Biomes
{
    /// <summary>
    /// A level: the quest played on it and the rooms of its labyrinth, in order.
    /// </summary>
    [Serializable]
    public class LevelSettings
    {
        public QuestIDs QuestIDs;
        public List<RoomTypes> Rooms = new List<RoomTypes>();
    }
}
