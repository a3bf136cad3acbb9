namespace DRARITEC.LabyrinthGenerator
{
    /// <summary>
    /// What a room of a level holds: a Treasure room hides a mimic, a Boss room is the last one.
    /// </summary>
    public enum RoomTypes
    {
        Normal,
        Treasure,
        Boss
    }
}
