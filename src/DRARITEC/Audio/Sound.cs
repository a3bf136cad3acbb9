namespace DRARITEC.Audio
{
    /// <summary>
    /// The Master Audio sound groups by name, written by SoundBuilder.BuildSoundsEnum.
    /// </summary>
    public enum Sound
    {
        None=-1,
        Swipe=0
    };
}
