/*
 * A caller fills the result with SetVictoryView or SetDefeatView and can call
 * SetNextLevelButtonInteractable to gate replay. Opening the window wires two buttons: next level
 * and map. Each button closes the window first. Next level then starts the current location from
 * the progress state, and map then goes to the main menu.
 */
using DRARITEC.EntitySystem;
using DRARITEC.UI;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Zenratia.UI
{
    /// <summary>
    /// The end of a level: victory with its reward, or defeat. The next level can be played unless the
    /// game needs the full version first; the map button returns to the main menu.
    /// </summary>
    public class ResultWindow : BaseWindow
    {
        [SerializeField]
        private GameObject _victory;

        [SerializeField]
        private GameObject _defeat;

        [SerializeField]
        private Text _reward;

        [SerializeField]
        private Button _nextLevelButton;

        [SerializeField]
        private Button _mapButton;

        [Dependency]
        public GameController GameController { get; set; }

        [Dependency]
        public UserState UserState { get; set; }

        public EntityIDs LocationId { get; set; }

        public void SetVictoryView(LevelComplitingReward reward)
        {
            _victory.SetActive(true);
            _defeat.SetActive(false);
            // For example, a reward of 50 coins and 2 ore shows 50 / 2. A location the rewards
            // table lacks gives 0 / 0.
            _reward.text = reward.Coins + " / " + reward.Ore;
        }

        public void SetDefeatView()
        {
            _victory.SetActive(false);
            _defeat.SetActive(true);
            // Clears the text so a reward from an earlier victory does not remain on a defeat.
            _reward.text = string.Empty;
        }

        public void SetNextLevelButtonInteractable()
        {
            // The purchase check runs only at call time. A later purchase does not enable the
            // button unless this is called again.
            _nextLevelButton.interactable = !GameController.IsNeedPurchaseForPlayingGame();
        }

        protected override void OnOpenAction()
        {
            _nextLevelButton.onClick.AddListener(() =>
            {
                Close();
                // Starts UserState.CurrentLocationType, not this window's LocationId.
                GameController.StartLevel(UserState.CurrentLocationType);
            });
            _mapButton.onClick.AddListener(() =>
            {
                Close();
                GameController.GoToMainMenu();
            });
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
