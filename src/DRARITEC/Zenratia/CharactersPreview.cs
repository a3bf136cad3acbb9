/*
 * Preview controls for the Animators of every Character present when Awake runs. The public
 * handlers flip named bool parameters on all of them, and AttackClicked fires the Attack trigger
 * on each.
 */
using System.Linq;
using DRARITEC.Zenratia.EntityController;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    public class CharactersPreview : MonoBehaviour
    {
        #region private fields

        private Character[] _characters;
        private Animator[]  _animators;

        #endregion

        #region unity methods

        private void Awake()
        {
            // Characters created after Awake are not included.
            _characters = FindObjectsOfType<Character>();
            // Takes the first Animator in each character's hierarchy; each found character is
            // expected to have one below it.
            _animators  = _characters.Select(character => character.GetComponentInChildren<Animator>()).ToArray();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Flips the bool on each animator from that animator's own current value, for example Run
        /// false becomes true. Animators that disagree before a toggle therefore still disagree
        /// after it.
        /// </summary>
        private void Toggle(string animationName)
        {
            foreach (var animator in _animators)
            {
                var b = animator.GetBool(animationName);
                animator.SetBool(animationName, !b);
            }
        }

        private void TriggerAnimation(string animationName)
        {
            foreach (var animator in _animators)
            {
                animator.SetTrigger(animationName);
            }
        }

        #endregion

        #region public methods

        public void FreezeToggled()
        {
            Toggle("Freeze");
        }

        public void IdleToggled()
        {
            Toggle("InGame");
        }

        public void RunToggled()
        {
            Toggle("Run");
        }

        public void AbilityToggled()
        {
            Toggle("Ability");
        }

        public void AttackClicked()
        {
            TriggerAnimation("Attack");
        }

        public void DeathToggled()
        {
            Toggle("Death");
        }

        public void WinToggled()
        {
            Toggle("Win");
        }

        public void ReviveToggled()
        {
            Toggle("Revive");
        }

        public void StunToggled()
        {
            Toggle("Stun");
        }

        #endregion
    }
}
