/*
 * On start, sets the sibling `MediaPlayerCtrl`'s file name to the localized string looked up by
 * `_localizedKey`.
 */
using UnityEngine;
using UnityUi.Localization;

public class VideoLocalization : MonoBehaviour
{
    [SerializeField] private string _localizedKey;

    private void Start()
    {
        GetComponent<MediaPlayerCtrl>().m_strFileName = Localization.Get(_localizedKey);
    }
}
