/*
 * Enum of an animated dialog button's two display states.
 */
namespace DRARITEC.Zenratia.UI.Dialog
{
    public enum AnimatedButtonState
    {
        Visible,
        Hiden
    }
}
