using DRARITEC.EntitySystem;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// How many free games the player has won on a completed location.
    /// </summary>
    public class TriesData
    {
        public EntityIDs LocationId { get; set; }
        public int Count { get; set; }
    }
}
