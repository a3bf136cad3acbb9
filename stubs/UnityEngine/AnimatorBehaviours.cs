// Stand-in for Unity's Animator.GetBehaviours: the StateMachineBehaviours of the given type on the
// animator's states.
using System.Linq;

namespace UnityEngine
{
    public partial class Animator
    {
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return _states.SelectMany(s => s.behaviours).OfType<T>().ToArray();
        }
    }
}
