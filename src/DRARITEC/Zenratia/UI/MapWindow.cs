using DRARITEC.UI;

namespace DRARITEC.Zenratia.UI
{
    /// <summary>
    /// The location map, the window the game returns to between levels; its tasks button opens the task
    /// list over it.
    /// </summary>
    public class MapWindow : BaseWindow
    {
        /// <summary>
        /// The tasks button's call.
        /// </summary>
        public void OpenTasksWindow()
        {
            UIController.OpenWindow(WindowId.TasksWindow);
        }

        protected override void OnOpenAction()
        {
        }

        protected override void OnCloseAction()
        {
        }

        protected override void OnHideAction(bool isHided)
        {
        }

        protected override void OnBlockAction(bool isBlocked)
        {
        }

        public override void OnCustomAction(string action)
        {
        }
    }
}
