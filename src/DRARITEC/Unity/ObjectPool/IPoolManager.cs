/*
 * Object pool keyed by an original GameObject. Pop returns a PoolObject, optionally placed at a
 * local position under a parent and activated. Push returns an object by GameObject or PoolObject,
 * optionally to the heap or a scrapyard location. Stacks preload at once or through an enumerator,
 * and Clear can destroy heap objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool {
    public interface IPoolManager {
        PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true);
        PoolObject Pop(GameObject original);
        PoolObject Pop(GameObject original, bool activate);
        void Push(GameObject gameObject, bool moveToHeap = true, bool moveToScrapyardLocation = false);
        void Push(PoolObject poolObject, bool moveToHeap = true, bool moveToScrapyardLocation = false);
        void Clear(bool destroyObjectsInHeap = false);
        bool IsObjectRegistered(GameObject original);
        void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false);
        System.Collections.IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false);
    }
}
