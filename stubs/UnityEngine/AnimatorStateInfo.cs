// Stand-in for Unity's UnityEngine.AnimatorStateInfo and StateMachineBehaviour: the state the stand-in
// Animator reports, and the scripts it calls when its states are entered and left.
namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        private readonly int _fullPathHash;
        private readonly int _tagHash;
        private readonly float _normalizedTime;
        private readonly bool _loop;

        internal AnimatorStateInfo(int fullPathHash, int tagHash, float normalizedTime, bool loop)
        {
            _fullPathHash = fullPathHash;
            _tagHash = tagHash;
            _normalizedTime = normalizedTime;
            _loop = loop;
        }

        public int fullPathHash { get { return _fullPathHash; } }
        public int tagHash { get { return _tagHash; } }
        public float normalizedTime { get { return _normalizedTime; } }
        public bool loop { get { return _loop; } }
    }

    public abstract partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
