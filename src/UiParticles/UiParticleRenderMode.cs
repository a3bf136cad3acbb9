/*
 * Two particle render modes: Billboard and StreachedBillboard.
 */
namespace UiParticles
{
    public enum UiParticleRenderMode
    {
        Billboard,
        StreachedBillboard,
    }
}
