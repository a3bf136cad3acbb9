/*
 * Typed provider that returns a reference-type T from a Container.
 */
namespace UnityDI.Providers {
	public interface IObjectProvider<T> where T : class {

		T GetObject(Container container);

	}

}
