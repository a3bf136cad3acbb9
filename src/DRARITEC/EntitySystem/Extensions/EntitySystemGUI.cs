namespace DRARITEC.EntitySystem.Extensions
{
    /// <summary>
    /// Editor fields of the entity system. Outside the editor they leave their inputs as they are.
    /// </summary>
    public static class EntitySystemGUI
    {
        /// <summary>
        /// Picks a scene entity, filling its id, GUID and GameObject name together.
        /// </summary>
        public static void GuidField(ref EntityIDs entityId, ref string guid, ref string gameObjectName, string label)
        {
        }
    }
}
