// Stand-in for Unity's UnityEngine.Sprite: an art asset that the stand-in only passes around (nothing is drawn).
namespace UnityEngine
{
    public partial class Sprite : Object
    {
    }
}
