/*
 * Window actions, with None first, so it is the default zero value.
 */
namespace DRARITEC.UI {
    public enum WindowAction {
        None,
        Open,
        Close,
        Hide,
        Unhide,
        Block,
        Unblock,
    }
}
