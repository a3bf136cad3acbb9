/*
 * Sets the render queue of the attached renderer's material once, at Start, to the chosen queue
 * plus IndexShift, so objects can be ordered within a queue.
 */
using UnityEngine;
namespace TM.FX {
    public class RenderOrder : MonoBehaviour {
        public int IndexShift = 0;
        public RenderQueue RenderQueue = RenderQueue.Geometry;
        public void Start () {
            UpdateRenderQueue();
        }
        private void UpdateRenderQueue() {
            // Nothing happens without a renderer; Renderer.material gives this renderer its own
            // material instance, so other objects sharing the asset keep their queue.
            if(GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null) {
                GetComponent<Renderer>().material.renderQueue = (int) RenderQueue + IndexShift;
            }
        }
    }
}
