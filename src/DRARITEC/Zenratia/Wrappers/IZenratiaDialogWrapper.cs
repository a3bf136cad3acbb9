namespace DRARITEC.Zenratia.Wrappers
{
    /// <summary>
    /// The game's side of the dialog wrapper: Clear drops the dialogs still waiting to be shown.
    /// </summary>
    public interface IZenratiaDialogWrapper
    {
        void Clear();
    }
}
