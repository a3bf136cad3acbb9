using System.Collections.Generic;
using DRARITEC.UI.Model;
using UnityEngine;

namespace DRARITEC.UI {
    /// <summary>
    /// Asset listing the windows BaseUIController can open.
    /// </summary>
    [CreateAssetMenu(fileName = "UISystemModelKeeper", menuName = "UI/New UISystemModelKeeper")]
    public class UISystemModelKeeper : ScriptableObject {
        public List<UIModel> UiModels = new List<UIModel>();
    }
}
