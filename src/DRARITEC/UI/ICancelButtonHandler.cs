/*
 * Cancel button event plus the handler method for the cancel action.
 */
using System;

namespace DRARITEC.UI {
	public interface ICancelButtonHandler {
		event Action CancelButtonPressed;
		void OnCancelAction();
	}
}
