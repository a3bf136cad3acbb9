/*
 * A playable effect with a playing flag; Stop can optionally clear.
 */
namespace DRARITEC.Unity
{
    public interface IControlableFX
    {
        bool IsPlaying { get; }
        void Play();
        void Stop(bool clear = false);
    }
}
