// Stand-in for Unity's Material texture scale and offset per texture property. Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material
    {
        private readonly Dictionary<string, Vector2> _textureScales = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> _textureOffsets = new Dictionary<string, Vector2>();

        public void SetTextureScale(string name, Vector2 value)
        {
            _textureScales[name] = value;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            _textureOffsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return _textureOffsets.TryGetValue(name, out var value) ? value : Vector2.zero;
        }
    }
}
