/*
 * OK button event plus the handler method for the OK action.
 */
using System;

namespace DRARITEC.UI {
    public interface IOkButtonHandler {
        event Action OkButtonPressed;
        void OnOkAction();
    }
}
