namespace DRARITEC.Zenratia.Core.Saves
{
    /// <summary>
    /// PlayerPrefs keys of the saved states, by name.
    /// </summary>
    public enum SaveKey
    {
        SettingsState,
        GameProgressState,
        PlayerQuests,
        Wallet,
        Equipment,
    }
}
