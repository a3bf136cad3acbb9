/*
 * Holds idle PoolObjects for one original in a last-in, first-out stack and builds new ones when
 * it runs empty. Each creation places the instance under a heap transform or, without one,
 * optionally marks it DontDestroyOnLoad or moves it to a fixed far location, then initializes it,
 * raises StackCapacity by one and fires PoolObjectCreated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	public sealed class PoolObjectStack
	{
		#region Getters & Setters

		public GameObject Original { get; private set; }
		public int ObjectCount { get { return _poolObjectStack.Count; } }
		public int StackCapacity;
		private readonly Stack<PoolObject> _poolObjectStack;

		public event Action<PoolObjectStack, PoolObject> PoolObjectCreated;

		private static readonly Vector3 ScrapyardLocation = new Vector3(-1024, -1024, 0);

		#endregion

		#region Constructor

		public PoolObjectStack(GameObject original, int capacity, int size)
		{
			Original = original;
			StackCapacity = capacity;
			// Sets only the starting buffer size: capacity 100 and size 0 give 100, and a negative
			// result is made positive, -5 and -10 giving 5.
			_poolObjectStack = new Stack<PoolObject>(Mathf.Abs(Mathf.Max(capacity, size)));
		}

		#endregion

		#region Methods

		public void FillStack(int instanceCount, Transform poolHeap, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
		{
			for (int i = 0; i < instanceCount; i++)
			{
				PoolObject poolObject = CreatePoolOject(poolHeap, addDontDestroyOnLoad, moveToScrapyardLocation);
				poolObject.Deactivate();
				_poolObjectStack.Push(poolObject);
			}
		}

		public PoolObject Pop(Transform poolHeap)
		{
			if (_poolObjectStack.Count > 0)
			{
				return _poolObjectStack.Pop();
			}
			// A newly built object is returned without Deactivate; it starts with Active false and
			// its behaviours disabled by Initialize.
			return CreatePoolOject(poolHeap);
		}

		public void Push(PoolObject poolObject, Transform poolHeap, bool moveToScrapyardLocation)
		{
			poolObject.Deactivate();
			Transform trans = poolObject.Instance.transform;
			// The scrapyard move applies only with no heap; otherwise the instance is reparented
			// to poolHeap, which moves it to the root when poolHeap is null, and set to local
			// zero.
			if (poolHeap == null && moveToScrapyardLocation)
			{
				trans.localPosition = ScrapyardLocation;
			}
			else
			{
				trans.parent = poolHeap;
				trans.localPosition = Vector3.zero;
			}

			_poolObjectStack.Push(poolObject);
		}

		#endregion

		#region Helpers

		private PoolObject CreatePoolOject(Transform poolHeap, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
		{
			PoolObject poolObject = new PoolObject(this);
			Transform trans = poolObject.Instance.transform;
			if (poolHeap == null)
			{
				if (addDontDestroyOnLoad)
				{
					UnityEngine.Object.DontDestroyOnLoad(poolObject.Instance);
				}
				if (moveToScrapyardLocation)
				{
					trans.localPosition = ScrapyardLocation;
				}
			}
			else
			{
				trans.parent = poolHeap;
				trans.localPosition = Vector3.zero;
			}
			poolObject.Initialize();
			StackCapacity++;
			PoolObjectCreated(this, poolObject);

			return poolObject;
		}

		#endregion
	}
}
