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

		/// <summary>
		/// Name of the prefab the object was made from: its own name without the "(Clone)" marks.
		/// </summary>
		public static string GetPrefabName(this GameObject gameObject)
		{
			return gameObject.name.Replace("(Clone)", string.Empty).Trim();
		}

		public static bool HasComponent<T>(this GameObject gameObject) where T : Component
		{
			return gameObject.GetComponent<T>() != null;
		}
	}
}
