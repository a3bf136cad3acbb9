/*
 * Finds a GameObject by a string path.
 */
using UnityEngine;

namespace UnityDI.Finders {
	public interface IGameObjectFinder {
		GameObject Find(string path);
	}
}
