using System;
using System.Collections.Generic;
using DRARITEC.EntitySystem;
using DRARITEC.LabyrinthGenerator;
using DRARITEC.Zenratia.Biomes;
using UnityEngine;

namespace DRARITEC.Zenratia.Config
{
    /// <summary>
    /// The labyrinths of the free games on a completed location: the first won free game leads to the
    /// second layout, and so on; past the last, the last layout is played again.
    /// </summary>
    [Serializable]
    public class FreeGame
    {
        public EntityIDs LocationID;
        public List<LevelSettings> Layouts = new List<LevelSettings>();

        public List<RoomTypes> Rooms { get; private set; }

        public void Init(TriesData tries)
        {
            Rooms = Layouts[Mathf.Min(tries.Count, Layouts.Count - 1)].Rooms;
        }
    }
}
