using UnityEngine;

namespace DRARITEC.UI {
    /// <summary>
    /// Shade that BaseUIController places right under the top popup.
    /// </summary>
    public class PopupFader : MonoBehaviour {
        public BaseWindow Popup { get; private set; }

        public void Init(BaseWindow popup) {
            Popup = popup;
        }
    }
}
