using System;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The party's hero on a level. Its animator's win state carries a WinAnimationBehaviour;
    /// WinAnimationCompleted is raised when that state is left.
    /// </summary>
    public class Hero : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;

        public event Action WinAnimationCompleted;

        private void Awake()
        {
            foreach (var behaviour in _animator.GetBehaviours<WinAnimationBehaviour>())
            {
                behaviour.WinStateExited += OnWinStateExited;
            }
        }

        private void OnDestroy()
        {
            foreach (var behaviour in _animator.GetBehaviours<WinAnimationBehaviour>())
            {
                behaviour.WinStateExited -= OnWinStateExited;
            }
        }

        public void SetAnimationHero(string name, bool value)
        {
            _animator.SetBool(name, value);
        }

        private void OnWinStateExited()
        {
            WinAnimationCompleted?.Invoke();
        }
    }
}
