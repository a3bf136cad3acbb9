using System;
using DRARITEC.EntitySystem;
using UnityEngine;

namespace DRARITEC.NodeQuestSystem.Data.Actions
{
    /// <summary>
    /// The character to move (by GUID, the player's current one or by id) and the target: a waypoint
    /// anchor or a world position.
    /// </summary>
    [Serializable]
    public class GoToPointQuestData : QuestData
    {
        public bool UseCharacterGuid;
        public string CharacterGuid;
        public string CharacterGameobjectName;
        public bool UsePlayerCurrentCharacter;
        public EntityIDs Character;
        public bool UseWorldPosition;
        public EntityIDs Waypoint;
        public int WaypointNumber;
        public Vector3 WorldPosition;
        public bool IsTeleport;
        public float Delta;
    }
}
