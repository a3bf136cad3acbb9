namespace DRARITEC.EntitySystem.Controllers
{
    /// <summary>
    /// An entity that spawns others at its spawn points.
    /// </summary>
    public interface ISpawnerController
    {
        /// <summary>
        /// Spawns up to count entities of the id and returns how many it spawned.
        /// </summary>
        int SpawnItems(EntityIDs entityId, int count);
    }
}
