/*
 * Two window kinds: window and popup.
 */
namespace DRARITEC.UI.Model {
    public enum WindowType {
        Window,
        Popup,
    }
}
