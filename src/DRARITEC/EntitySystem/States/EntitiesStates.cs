namespace DRARITEC.EntitySystem.States
{
    /// <summary>
    /// Generated from the entity models: each state is named "{EntityIDs}_{EntityStatePair.State}".
    /// </summary>
    public enum EntitiesStates
    {
        None,
        Gameplay_Finish
    }
}
