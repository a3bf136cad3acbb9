/*
 * Preloads through an enumerator that a caller steps through.
 */
using System.Collections;

namespace DRARITEC.Unity.ObjectPool {
    public interface IAsyncPoolPreloader {
        IEnumerator Preload();
    }
}
