namespace DRARITEC.Zenratia.UI.Dialog
{
    /// <summary>
    /// The events a bubble's show and hide animations send when they end.
    /// </summary>
    public enum AnimationEvent
    {
        ShowEnd,
        HideEnd
    }
}
