/*
 * Gives the side facing a door two steps round, e.g. East (1) becomes (1+2)%4 = 3, West.
 */
namespace DRARITEC.LabyrinthGenerator
{
    public static class DoorSidesExtensions
    {
        public static DoorSides GetOppositeSide(this DoorSides side)
        {
            return (DoorSides)(((int)side + 2) % 4);
        }
    }
}
