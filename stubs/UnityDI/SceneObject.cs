// Stand-in for the UnityDI scene binding: a scene MonoBehaviour that builds itself up through the static
// Builder (set by the game's installer) when it wakes.
using UnityEngine;

namespace UnityDI.SceneObjectBinding
{
    public class SceneObject : MonoBehaviour
    {
        public static IBuilder Builder { get; set; }

        public virtual void Awake()
        {
            if (Builder != null)
                Builder.BuildUp(this);
        }
    }
}
