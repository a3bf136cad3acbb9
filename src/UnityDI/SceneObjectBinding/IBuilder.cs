/*
 * Builds up a scene object passed as a plain object.
 */
namespace UnityDI.SceneObjectBinding {
	public interface IBuilder {
		void BuildUp(object sceneObject);
	}
}
