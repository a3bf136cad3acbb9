namespace DRARITEC.EntitySystem
{
    /// <summary>
    /// Generated from the entity models in Resources/EntitySystem (see EntitySystemTools.EntityIDsPath).
    /// </summary>
    public enum EntityIDs
    {
        None,
        Gameplay,
        Tutorial,
        Town,
        Industrial,
        Artem,
        Kira,
        Viktor,
        Philipp
    }
}
