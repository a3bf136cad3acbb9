/*
 * Typed wrappers over IPoolManager that pop and push by component, ignoring null arguments.
 */
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	public static class IPoolManagerExtensions
	{
		public static T Pop<T>(this IPoolManager pool, T original, Vector3 localPosition, Transform parent = null, bool activate = true) where T : Component
		{
			if (original != null)
			{
				// GetComponent searches only the instance's root GameObject, so a T on a child
				// gives null.
				return pool.Pop(original.gameObject, localPosition, parent, activate).Instance.GetComponent<T>();
			}
			return null;
		}

		public static void Push(this IPoolManager pool, Component obj, bool moveToHeap, bool moveToScrapyardLocation = false)
		{
			if (obj != null)
			{
				pool.Push(obj.gameObject, moveToHeap, moveToScrapyardLocation);
			}
		}
	}
}
