/*
 * Static access to one lazily created PoolManager; each method forwards to it.
 */
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	public class PoolManagerSingleton
	{
		private static PoolManager _instance;

		public static PoolManager Instance
		{
			get
			{
				// The manager and its heap GameObject are created on first access to any member
				// here.
				return _instance ?? (_instance = new PoolManager());
			}
		}

		public static PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
		{
			return Instance.Pop(original, localPosition, parent, activate);
		}

		public static PoolObject Pop(GameObject original)
		{
			return Instance.Pop(original);
		}

		public static PoolObject Pop(GameObject original, bool activate)
		{
			return Instance.Pop(original, activate);
		}

		/// <summary>
		/// moveToScrapyardLocation is not exposed and stays false.
		/// </summary>
		public static void Push(GameObject gameObject, bool moveToHeap = true)
		{
			Instance.Push(gameObject, moveToHeap);
		}

		public static void Push(PoolObject poolObject, bool moveToHeap = true)
		{
			Instance.Push(poolObject, moveToHeap);
		}

		public static void Clear()
		{
			// Uses Clear's default, so heap objects are not destroyed.
			Instance.Clear();
		}

		public static bool IsObjectRegistered(GameObject original)
		{
			return Instance.IsObjectRegistered(original);
		}
	}
}
