using DRARITEC.EntitySystem.Controllers;

namespace DRARITEC.Zenratia.EntityController
{
    /// <summary>
    /// An entity of the game's own kinds, characters and weapons among them.
    /// </summary>
    public class Entity : BaseEntityController
    {
    }
}
