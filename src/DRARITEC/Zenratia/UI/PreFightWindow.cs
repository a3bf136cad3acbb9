using DRARITEC.UI;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Zenratia.UI
{
    /// <summary>
    /// The screen before the fight at the location the task chose; its button starts that level.
    /// </summary>
    public class PreFightWindow : BaseWindow
    {
        [SerializeField]
        private Text _header;

        [Dependency]
        public GameController GameController { get; set; }

        [Dependency]
        public UserState UserState { get; set; }

        /// <summary>
        /// The fight button's call.
        /// </summary>
        public void StartLevel()
        {
            Close();
            GameController.StartLevel(UserState.CurrentLocationType);
        }

        protected override void OnOpenAction()
        {
            _header.text = UserState.CurrentLocationType.ToString();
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
