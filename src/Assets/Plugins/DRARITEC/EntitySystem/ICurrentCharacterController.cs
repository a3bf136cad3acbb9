using DRARITEC.EntitySystem;

namespace Assets.Plugins.DRARITEC.EntitySystem
{
    /// <summary>
    /// Knows which character the player currently leads.
    /// </summary>
    public interface ICurrentCharacterController
    {
        EntityIDs CurrentCharacterId { get; }
    }
}
