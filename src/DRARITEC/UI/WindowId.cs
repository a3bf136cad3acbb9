namespace DRARITEC.UI {
    /// <summary>
    /// Id of a window; UISystemModelKeeper maps each id to its prefab.
    /// </summary>
    public enum WindowId {
        Fader,
        MapWindow,
        GameHUD,
        PreFightWindow,
        ResultWindow,
        MessagePopup,
        TasksWindow,
        WeaponGradesPopup,
    }
}
