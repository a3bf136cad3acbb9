using DRARITEC.EntitySystem;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// What winning a level of a location gives; None is no weapon or pet.
    /// </summary>
    public class LevelComplitingReward
    {
        public EntityIDs LocationId { get; set; }
        public int Coins { get; set; }
        public int Ore { get; set; }
        public EntityIDs Weapon { get; set; }
        public EntityIDs Pet { get; set; }
    }
}
