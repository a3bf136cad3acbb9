using System.Collections;
using UnityEngine;

namespace DRARITEC.EntitySystem.States
{
    /// <summary>
    /// Base of the state scripts that EntityStatePair.ScriptTypeStr names. The entity runs Execute as a
    /// coroutine and reports the state finished when it ends; this base finishes at once.
    /// </summary>
    public class EntityState : MonoBehaviour
    {
        public virtual IEnumerator Execute()
        {
            yield break;
        }
    }
}
