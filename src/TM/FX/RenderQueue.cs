/*
 * Render queue levels spaced 1000 apart, from Background at 1000 to Overlay at 4000.
 */
namespace TM.FX {
    public enum RenderQueue {
        Background = 1000,
        Geometry = 2000,
        Transparent = 3000,
        Overlay = 4000
    }
}
