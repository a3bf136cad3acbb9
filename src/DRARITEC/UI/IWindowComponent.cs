/*
 * Window lifecycle hooks for hide, block, open and close.
 */
namespace DRARITEC.UI {
    public interface IWindowComponent {
        void OnSetHide(bool isHided);
        void OnSetBlock(bool isBlocked);
        void OnOpen();
        void OnClose();
    }
}
