using System;
using DRARITEC.Zenratia.ScriptableObjects;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    /// <summary>
    /// The party's hero on a level. Its animator's win state carries a WinAnimationBehaviour;
    /// WinAnimationCompleted is raised when that state is left. Its model follows its position.
    /// </summary>
    public class Hero : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private CharacterModel _characterModel = new CharacterModel();

        public CharacterModel CharacterModel => _characterModel;

        public event Action WinAnimationCompleted;

        private void Awake()
        {
            foreach (var behaviour in _animator.GetBehaviours<WinAnimationBehaviour>())
            {
                behaviour.WinStateExited += OnWinStateExited;
            }
        }

        private void Update()
        {
            _characterModel.Position = transform.position;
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
