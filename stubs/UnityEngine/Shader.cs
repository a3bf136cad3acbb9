// Stand-in for Unity's UnityEngine.Shader. Shaders are art and are not compiled: Find gives a placeholder
// of that name, and property names get ids in the order they are first asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public static Shader Find(string name)
        {
            if (!_shaders.TryGetValue(name, out var shader) || !IsAlive(shader))
                _shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        public static int PropertyToID(string name)
        {
            lock (_ids)
            {
                if (!_ids.TryGetValue(name, out var id))
                    _ids[name] = id = _ids.Count + 1;
                return id;
            }
        }
    }
}
