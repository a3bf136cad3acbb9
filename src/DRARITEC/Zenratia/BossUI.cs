/*
 * Boss variant of the character health UI. It shows a localized boss name, hides the message
 * window and shows the health slider.
 */
using UnityDI.Log;
using UnityEngine;
using UnityEngine.UI;
using Localization = UnityUi.Localization.Localization;

namespace DRARITEC.Zenratia
{
    public class BossUI : CharacterUi
    {
        #region serializable fields

        [SerializeField]
        private Text _bossName;

        [SerializeField]
        private GameObject _messageWindow;

        [SerializeField]
        private GameObject _healthSlider;

        #endregion

        #region public methods

        public void InitBossName(string locaKey)
        {
            _bossName.text = Localization.Get(locaKey);
            _messageWindow.SetActive(false);
            _healthSlider.SetActive(true);
            // Runs last because UpdateValues skips its work while the base slider is inactive.
            UpdateValues();
        }

        #endregion
    }
}
