// Stand-in for Unity's UnityEngine.Material: shader, render queue, main texture and float properties.
// Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private int _renderQueue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mainTexture = source.mainTexture;
            _renderQueue = source._renderQueue;
            foreach (var pair in source._floats)
                _floats[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        /// <summary>The queue set on the material, else the Geometry queue (2000) of the placeholder shaders.</summary>
        public int renderQueue
        {
            get { return _renderQueue < 0 ? 2000 : _renderQueue; }
            set { _renderQueue = value; }
        }

        public bool SetPass(int pass)
        {
            return true;
        }

        public void SetFloat(int nameID, float value)
        {
            _floats[nameID] = value;
        }

        public float GetFloat(int nameID)
        {
            return _floats.TryGetValue(nameID, out var value) ? value : 0f;
        }
    }
}
