/*
 * The header shows LocationId as its enum member name, but only after a caller sets LocationId and
 * then calls UpdateHeader. Opening the window hooks the exit button to GameController.AbortLevel.
 */
using DRARITEC.EntitySystem;
using DRARITEC.UI;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Zenratia.UI
{
    /// <summary>
    /// The screen over a level: the location's name, and the button that leaves the level.
    /// </summary>
    public class GameHudWindow : BaseWindow
    {
        [SerializeField]
        private Text _header;

        [SerializeField]
        private Button _exitButton;

        [Dependency]
        public GameController GameController { get; set; }

        public EntityIDs LocationId { get; set; }

        public void UpdateHeader()
        {
            // This is the enum name from ToString, not a localized title.
            _header.text = LocationId.ToString();
        }

        protected override void OnOpenAction()
        {
            // The listener is added on every open, and none of this class's hooks removes it.
            _exitButton.onClick.AddListener(GameController.AbortLevel);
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
