/*
 * Extends CompactTexture with a serialized shader. Each LoadMaterial call builds a new Material
 * with that shader, using a newly decoded texture from LoadTexture as its main texture.
 */
using UnityEngine;

namespace DRARITEC.Unity
{
    public class CompactMaterial : CompactTexture
    {
        [SerializeField] private Shader _shader;

        public Shader Shader
        {
            get
            {
                return _shader;
            }
            set
            {
                _shader = value;
            }
        }

        public Material LoadMaterial()
        {
            var mat = new Material(_shader)
            {
                mainTexture = LoadTexture()
            };
            return mat;
        }
    }
}
