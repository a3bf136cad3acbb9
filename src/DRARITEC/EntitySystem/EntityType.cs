namespace DRARITEC.EntitySystem
{
    /// <summary>
    /// One member per model keeper: type T loads "EntitySystem/" + T + "Model".
    /// </summary>
    public enum EntityType
    {
        None,
        Trigger,
        Location,
        Character,
        Gameplay
    }
}
