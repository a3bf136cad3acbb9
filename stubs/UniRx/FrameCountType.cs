// Stand-in for UniRx's FrameCountType. The stand-in counts every kind on the engine driver's frames.
namespace UniRx
{
    public enum FrameCountType
    {
        Update,
        FixedUpdate,
        EndOfFrame
    }
}
