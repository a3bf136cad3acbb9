using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Zenratia.UI
{
    /// <summary>
    /// The view of a fully upgraded item: the level it has reached.
    /// </summary>
    public class FullUpgradeView : MonoBehaviour
    {
        [SerializeField]
        private Text _levelText;

        public void RefreshView(int maxLevelDisplayed)
        {
            _levelText.text = maxLevelDisplayed.ToString();
        }
    }
}
