/*
 * Wraps one instantiated copy of a stack's original, caching every PoolBehaviour in its hierarchy,
 * inactive ones included, and relays Initialize, Activate and Deactivate to them. Active tracks
 * whether it is out of the pool; ReturnToPool hands only an active object back to its stack, which
 * then calls Deactivate.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	public sealed class PoolObject
	{
		private readonly PoolObjectStack _stack;
		private readonly GameObject _instance;
		private readonly PoolBehaviour[] _cachedComponents;

		public GameObject Original { get { return _stack.Original; } }
		public GameObject Instance { get { return _instance; } }
		public bool Active { get; private set; }
		public event Action<PoolObject> Deactivated;

		internal PoolObject(PoolObjectStack stack)
		{
			_stack = stack;
			_instance = UnityEngine.Object.Instantiate(Original);
			if (_instance != null)
			{
				_cachedComponents = _instance.GetComponentsInChildren<PoolBehaviour>(true);
			}
			Active = false;
		}

		internal void Initialize()
		{
			for (int i = 0, n = _cachedComponents.Length; i < n; i++)
			{
				_cachedComponents[i].Initialize(this);
			}
		}

		internal void Activate()
		{
			Active = true;
			for (int i = 0, n = _cachedComponents.Length; i < n; i++)
			{
				_cachedComponents[i].Activate();
			}
		}

		internal void Deactivate()
		{
			Active = false;
			for (int i = 0, n = _cachedComponents.Length; i < n; i++)
			{
				_cachedComponents[i].Deactivate();
			}
			// Raised only after every cached behaviour has been disabled.
			if (Deactivated != null)
			{
				Deactivated(this);
			}
		}

		public void ReturnToPool(Transform poolHeap, bool moveToScrapyardLocation)
		{
			if (Active)
			{
				_stack.Push(this, poolHeap, moveToScrapyardLocation);
			}
		}
	}
}
