namespace DRARITEC.Zenratia.UI.Dialog
{
    /// <summary>
    /// The Animator triggers of a dialog bubble, by name.
    /// </summary>
    public enum AnimatorParameter
    {
        Show,
        Hide,
        Select
    }
}
