/*
 * Keeps one PoolObjectStack per original, keyed by the original's instance ID, plus a lookup from
 * each created instance's ID to its PoolObject, filled through the stack's PoolObjectCreated
 * event. Pop creates the stack on first use, takes or builds an instance and places it; Push finds
 * the PoolObject and returns it to its stack under an inactive heap object kept across scene
 * loads. After Clear, pushing older instances only logs a warning.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	public sealed class PoolManager : IPoolManager
	{
		private const int DefaultStackCapacity = 100;
		private const int DefaultStackSize = 0;

		/// <summary>
		/// Root is inactive, so anything parented under it is inactive in the hierarchy.
		/// </summary>
		private Transform _poolHeap;

		/// <summary>
		/// Maps each original popped so far to its stack's StackCapacity as read before the pop;
		/// Clear leaves it untouched.
		/// </summary>
		public readonly Dictionary<GameObject, int> OriginalsCount = new Dictionary<GameObject, int>();
		private readonly Dictionary<int, PoolObjectStack> _stacksByOriginal = new Dictionary<int, PoolObjectStack>();
		private readonly Dictionary<int, PoolObject> _poolObjectsByInstance = new Dictionary<int, PoolObject>();

		public PoolManager()
		{
			GameObject go = new GameObject("PoolHeap");
			go.SetActive(false);
			Object.DontDestroyOnLoad(go);
			_poolHeap = go.transform;
			_poolHeap.position = new Vector3(0f, 0f, -1000f);
		}

		public PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
		{
			int instanceID = original.GetInstanceID();
			if (!_stacksByOriginal.ContainsKey(instanceID))
			{
				_stacksByOriginal[instanceID] = CreateStack(original, DefaultStackCapacity);
			}
			if (OriginalsCount.ContainsKey(original))
			{
				OriginalsCount[original] = _stacksByOriginal[instanceID].StackCapacity;
			}
			else
			{
				OriginalsCount.Add(original, _stacksByOriginal[instanceID].StackCapacity);
			}

			// A new instance is built under the heap only when a parent is given, and is
			// reparented right after; with no parent it is built at the scene root.
			PoolObject poolObject = _stacksByOriginal[instanceID].Pop(parent == null ? null : _poolHeap);
			if (poolObject.Instance != null)
			{
				Transform trans = poolObject.Instance.transform;
				if (parent != null)
				{
					trans.parent = parent;
				}
				else if (poolObject.Instance.transform.parent != null)
				{
					trans.parent = null;
				}
				trans.localPosition = localPosition;
				trans.localRotation = Quaternion.identity;
				trans.localScale = Vector3.one;
			}
			// With activate false the object stays inactive, and ReturnToPool ignores it until it
			// is activated.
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

		public void Push(GameObject gameObject, bool moveToHeap = true, bool moveToScrapyardLocation = false)
		{
			int instanceID = gameObject.GetInstanceID();
			if (_poolObjectsByInstance.ContainsKey(instanceID))
			{
				// ReturnToPool skips an inactive object, so pushing the same instance twice stacks
				// it only once.
				_poolObjectsByInstance[instanceID].ReturnToPool(moveToHeap ? _poolHeap : null, moveToScrapyardLocation);
			}
			else
			{
				Debug.LogWarning("Object is not registered", gameObject);
			}
		}

		public void Push(PoolObject poolObject, bool moveToHeap = true, bool moveToScrapyardLocation = false)
		{
			poolObject.ReturnToPool(moveToHeap ? _poolHeap : null, moveToScrapyardLocation);
		}

		public void Clear(bool destroyObjectsInHeap = false)
		{
			_poolObjectsByInstance.Clear();
			_stacksByOriginal.Clear();
			if (destroyObjectsInHeap)
			{
				foreach (Transform child in _poolHeap)
				{
					Object.Destroy(child.gameObject);
				}
			}
		}

		public bool IsObjectRegistered(GameObject original)
		{
			// Checks the instance lookup, so an object counts only if a stack created it since the
			// last Clear.
			return _poolObjectsByInstance.ContainsKey(original.GetInstanceID());
		}

		public void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
		{
			foreach (PoolPreloadData poolPreloadData in preloadData)
			{
				int key = poolPreloadData.Original.GetInstanceID();
				PoolObjectStack poolObjectStack;
				if (_stacksByOriginal.TryGetValue(key, out poolObjectStack))
				{
					// Only tops up: a stack holding 3 idle objects asked for 5 gets 2 more, and
					// one holding 5 or more is left alone; Capacity is used only for a new stack.
					if (poolObjectStack.ObjectCount < poolPreloadData.ObjectCount)
					{
						poolObjectStack.FillStack(poolPreloadData.ObjectCount - poolObjectStack.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
					}
				}
				else
				{
					poolObjectStack = CreateStack(poolPreloadData.Original, poolPreloadData.Capacity, poolPreloadData.ObjectCount);
					poolObjectStack.FillStack(poolPreloadData.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
				}
			}
		}

		public IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
		{
			foreach (PoolPreloadData poolPreloadData in preloadData)
			{
				int key = poolPreloadData.Original.GetInstanceID();
				PoolObjectStack poolObjectStack;
				if (_stacksByOriginal.TryGetValue(key, out poolObjectStack))
				{
					if (poolObjectStack.ObjectCount < poolPreloadData.ObjectCount)
					{
						poolObjectStack.FillStack(poolPreloadData.ObjectCount - poolObjectStack.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
					}
				}
				else
				{
					poolObjectStack = CreateStack(poolPreloadData.Original, poolPreloadData.Capacity, poolPreloadData.ObjectCount);
					poolObjectStack.FillStack(poolPreloadData.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
				}
				// Yields once per entry so a coroutine spreads the building over frames.
				yield return null;
			}
		}

		private PoolObjectStack CreateStack(GameObject original, int stackCapacity = DefaultStackCapacity, int preloadObjectCount = DefaultStackSize)
		{
			PoolObjectStack stack = new PoolObjectStack(original, stackCapacity, preloadObjectCount);
			// Every instance the stack creates is registered by its ID; Dictionary.Add throws if
			// that ID is already present.
			stack.PoolObjectCreated += (stack1, pObj) => _poolObjectsByInstance.Add(pObj.Instance.GetInstanceID(), pObj);
			_stacksByOriginal[original.GetInstanceID()] = stack;

			return stack;
		}
	}
}
