namespace DRARITEC.Zenratia.ScriptableObjects
{
    /// <summary>
    /// The kind of effect an attack or a buff has.
    /// </summary>
    public enum ExpirableEffectTypes
    {
        None,
        Fire
    }
}
