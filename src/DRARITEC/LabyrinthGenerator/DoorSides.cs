namespace DRARITEC.LabyrinthGenerator
{
    /// <summary>
    /// The side of a room a door opens on, in clockwise order seen from above: a quarter turn of the
    /// room moves each door to the next side.
    /// </summary>
    public enum DoorSides
    {
        North,
        East,
        South,
        West
    }
}
