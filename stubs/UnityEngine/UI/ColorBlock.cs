// Stand-in for Unity's UnityEngine.UI.ColorBlock: the colours of a selectable's states that the code sets.
namespace UnityEngine.UI
{
    public partial struct ColorBlock
    {
        public Color disabledColor;
    }
}
