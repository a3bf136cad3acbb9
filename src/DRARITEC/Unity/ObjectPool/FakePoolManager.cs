/*
 * An IPoolManager that pools nothing: each Pop instantiates a fresh copy of the original through a
 * one-slot PoolObjectStack made for that call, each Push destroys the object at once, Clear and
 * preloading do nothing, and IsObjectRegistered is always true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DRARITEC.Unity.ObjectPool
{
	public sealed class FakePoolManager : IPoolManager
	{
		public PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
		{
			// The PoolObject is built directly rather than through the stack, so its Initialize is
			// not run and its PoolBehaviour components never get OnInitialize or their PoolObject
			// reference.
			PoolObject poolObject = new PoolObject(new PoolObjectStack(original, 1, 1));
			Transform trans = poolObject.Instance.transform;
			if (parent != null)
			{
				trans.parent = parent;
			}
			trans.localPosition = localPosition;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
			if (activate)
			{
				poolObject.Activate();
			}
			return poolObject;
		}
		
		public PoolObject Pop(GameObject original)
		{
			return Pop(original, Vector3.zero, null, true);
		}
		
		public PoolObject Pop(GameObject original, bool activate)
		{
			return Pop(original, Vector3.zero, null, activate);
		}
		
		public void Push(GameObject gameObject, bool moveToHeap, bool moveToScrapyardLocation = false)
		{
			// DestroyImmediate removes the object within this call, so references to it are dead
			// as soon as Push returns.
			Object.DestroyImmediate(gameObject);
		}
		
		public void Push(PoolObject poolObject, bool moveToHeap, bool moveToScrapyardLocation = false)
		{
			Object.DestroyImmediate(poolObject.Instance);
		}
		
		public void Clear(bool destroyObjectsInHeap)
		{
		}
		
		public bool IsObjectRegistered(GameObject original)
		{
			return true;
		}
		
		public void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
		{
		}
		
		public IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
		{
			yield break;
		}
	}
}
