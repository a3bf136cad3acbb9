/*
 * A dialog view with show, replay and skip modes, each with a setter and a flag. ShowDialog can
 * run immediately, and an end event carries a string. A container exposes one such view.
 */
using DRARITEC.NodeQuestSystem.Data;
using System;

namespace DRARITEC.UI {
    public interface IDialogView {
        event Action<string> DialogEnd;
        void SetShowDialogActive(bool isActive);
        void SetReplayDialogActive(bool isActive);
        void SetSkipDialogActive(bool isActive);
        bool IsShowDialogActive { get; }
        bool IsReplayDialogActive { get; }
        bool IsSkipDialogActive { get; }

        void ShowDialog(bool isImmidiate, DialogData dialogData);
    }

    public interface IDialogViewContainer {
        IDialogView DialogView { get; }
    }
}
