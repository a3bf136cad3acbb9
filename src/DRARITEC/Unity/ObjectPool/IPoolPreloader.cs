/*
 * Preloads in a single call with no result.
 */
namespace DRARITEC.Unity.ObjectPool
{
    public interface IPoolPreloader
    {
        void Preload();
    }
}
