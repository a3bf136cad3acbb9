namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// The buff a character gets in reaction to an ability applied to it.
    /// </summary>
    public class AbilityApplyReactionPOCO : ExpirablePOCO
    {
    }
}
