using DRARITEC.UI;

namespace DRARITEC.Zenratia.UI
{
    /// <summary>
    /// The location map, the window the game returns to between levels.
    /// </summary>
    public class MapWindow : BaseWindow
    {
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
