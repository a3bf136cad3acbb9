namespace DRARITEC.UI.Model {
    /// <summary>
    /// A window id and the Resources path of its prefab.
    /// </summary>
    [System.Serializable]
    public class UIModel {
        public WindowId WindowId;
        public string WindowPrefabPath;
    }
}
