// Stand-in for the Easy Movie Texture plugin's MediaPlayerCtrl playback: no video is decoded. Play keeps the
// player PLAYING for the stand-in's own _standInSeconds of game time, then it is at END and calls OnEnd; a
// player with no file name calls OnVideoError instead. Each play is logged.
using UnityEngine;

public partial class MediaPlayerCtrl
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        PLAYING,
        STOPPED,
        END
    }

    public enum MEDIAPLAYER_ERROR
    {
        MEDIA_ERROR_NONE,
        MEDIA_ERROR_NOT_FOUND
    }

    public delegate void VideoEnd();

    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

    public VideoEnd OnEnd;
    public VideoError OnVideoError;

    [SerializeField] private float _standInSeconds = 3f;
    private MEDIAPLAYER_STATE _state = MEDIAPLAYER_STATE.NOT_READY;
    private float _endTime;

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return _state;
    }

    public void Play()
    {
        if (string.IsNullOrEmpty(m_strFileName))
        {
            OnVideoError?.Invoke(MEDIAPLAYER_ERROR.MEDIA_ERROR_NOT_FOUND, MEDIAPLAYER_ERROR.MEDIA_ERROR_NONE);
            return;
        }
        Debug.Log("[MediaPlayerCtrl stand-in] playing " + m_strFileName);
        _state = MEDIAPLAYER_STATE.PLAYING;
        _endTime = Time.time + _standInSeconds;
    }

    public void Stop()
    {
        _state = MEDIAPLAYER_STATE.STOPPED;
    }

    internal override void EngineUpdate()
    {
        if (_state != MEDIAPLAYER_STATE.PLAYING || Time.time < _endTime)
            return;
        _state = MEDIAPLAYER_STATE.END;
        OnEnd?.Invoke();
    }
}
