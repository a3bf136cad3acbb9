// Stand-in for the Easy Movie Texture plugin's MediaPlayerCtrl, a native video player: the file it is
// to play. No video is decoded.
using UnityEngine;

public partial class MediaPlayerCtrl : MonoBehaviour
{
    public string m_strFileName;
}
