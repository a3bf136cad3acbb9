using UnityEngine;

namespace DRARITEC.Unity.Extensions
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Hierarchy path from the root, e.g. "Root/Child/Leaf".
		/// </summary>
		public static string GetPath(this GameObject gameObject)
		{
			var parent = gameObject.transform.parent;
			return parent == null ? gameObject.name : parent.gameObject.GetPath() + "/" + gameObject.name;
		}

		public static bool HasComponent<T>(this GameObject gameObject) where T : Component
		{
			return gameObject.GetComponent<T>() != null;
		}
	}
}
