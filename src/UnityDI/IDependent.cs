/*
 * Declares OnInjected, a callback for objects that receive injection.
 */
namespace UnityDI {
	public interface IDependent {
		void OnInjected();
	}

}
