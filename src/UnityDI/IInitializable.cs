/*
 * Declares a single Initialize method.
 */
namespace UnityDI {
	public interface IInitializable {
		void Initialize();
	}
}
