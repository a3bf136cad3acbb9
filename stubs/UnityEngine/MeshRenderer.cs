// Stand-in for Unity's UnityEngine.MeshRenderer: a Renderer with its materials. Nothing is drawn.
namespace UnityEngine
{
    public partial class MeshRenderer : Renderer
    {
    }
}
