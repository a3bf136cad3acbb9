/*
 * Drives one character's ability button: Awake takes the ability from the character settings, sets
 * its caster grade, icon and dependencies, and stores its cooldown. A click starts the ability
 * through GameController.Gameplay unless the button is paused or a cooldown is running. A cooldown
 * raises a counter at once, and on the next Update frame tweens the slider from 1 to 0. When the
 * tween completes, the counter drops, the ability's cooldown is restored and the tween leaves the
 * list. SetPause pauses or resumes only the latest tween, and ResetCooldown completes every listed
 * tween.
 */
using System.Collections.Generic;
using Assets.Scripts.ScriptableObjects;
using DG.Tweening;
using DRARITEC.EntitySystem.Controllers;
using DRARITEC.Zenratia.ScriptableObjects;
using FluffyUnderware.DevTools.Extensions;
using UniRx;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Zenratia.UI
{
    public class AbilityButton : SceneObject
    {
        [SerializeField] private Image _icon;
        [SerializeField] private GameHudWindow _gameHudWindow;
        [SerializeField] private Button _button;
        [SerializeField] private Slider _slider;
        [SerializeField] private Text _cdText;
        [SerializeField] private Text _durationText;
        [SerializeField] private CharacterSettings _characterSettings;

        [Dependency]
        public BaseEntitiesController EntitiesController { get; set; }
        [Dependency] public UserState UserState { get; set; }
        [Dependency] public GradeController GradeController { get; set; }
        [Dependency] public ExpirablesFactory ExpirablesFactory { get; set; }
        [Dependency] public GameController GameController { get; set; }
        public bool _isPaused;
        private Tweener _currentTweener;
        private AbilityPOCO _ability;
        /// <summary>
        /// Counts cooldowns started but not yet completed; the ability can be applied only at zero.
        /// </summary>
        private int _cooldownAbilityStack = 0;
        /// <summary>
        /// Cooldown read in Awake and written back to the ability after each completed tween and on
        /// destroy, so any change to _ability.Cooldown lasts only until then.
        /// </summary>
        private float _initialCooldown;
        public AbilityPOCO Ability => _ability;

        public bool CanApplyAbility => _cooldownAbilityStack == 0;

        public override void Awake()
        {
            base.Awake();
            _button.onClick.AddListener(AbilityButtonClicked);
            _ability = _characterSettings.CharacterAbility.Poco;
            _ability.CasterGradeLevel = GradeController.GetGradeLevel(_characterSettings.EntityID);
            _icon.overrideSprite = _ability.Icon;
            _cdText.gameObject.SetActive(false);
            _durationText.gameObject.SetActive(false);
            _initialCooldown = _ability.Cooldown;
            
            ExpirablesFactory.InjectDependencies(_ability);
            _ability.UpdateDependencies();
        }

        public void AbilityButtonClicked()
        {
            if(_isPaused || !CanApplyAbility)
                return;

            GameController.Gameplay.StartAbility(_ability);

            CooldownStart();
        }

        public void SetPause(bool isPause)
        {
            _isPaused = isPause;
            // Because && binds tighter, this returns when there is no tween yet or when resuming a
            // tween that already plays; pausing a playing tween goes on to Pause.
            if (_currentTweener == null || _currentTweener.IsPlaying() && !isPause)
                return;
            if (!isPause)
            {
                _currentTweener.Play();
            }
            else
            {
                _currentTweener.Pause();
            }
        }

        public void CooldownStart()
        {
            CooldownStart(Ability.Cooldown);
        }

        public void CooldownStart(float duration)
        {
            // Raised before the delayed tween starts, so CanApplyAbility is false at once and a
            // second click in the same frame is refused.
            _cooldownAbilityStack++;
            Observable.NextFrame(FrameCountType.Update).Subscribe(_ =>
            {
                _slider.value = 1f;
                _currentTweener = _slider.DOValue(0f, duration).SetEase(Ease.Linear);
                // Captured locally so OnComplete removes this tween even if _currentTweener has
                // since been replaced by a later cooldown.
                var tweener = _currentTweener;
                _currentTweener.OnComplete(() =>
                {
                    _cooldownAbilityStack--;
                    _ability.Cooldown = _initialCooldown;
                    _tweeners.Remove(tweener);
                });
                _tweeners.Add(_currentTweener);
            });
        }

        /// <summary>
        /// Cooldown tweens that have started and not completed, which ResetCooldown finishes early.
        /// </summary>
        private Boo.Lang.List<Tweener> _tweeners = new Boo.Lang.List<Tweener>();
        private void OnDestroy()
        {
            _ability.Cooldown = _initialCooldown;
        }

        public void ResetCooldown()
        {
            // Completing each tween runs its OnComplete, which decrements the stack and removes
            // from the list, so a copy is walked; the stack is forced to zero afterwards anyway.
            _tweeners.ToArray().ForEach(t=>t.Complete());
            _tweeners.Clear();
            // Shows the slider as empty, since completed tweens may not have reached 0 in this
            // frame.
            _slider.value = 0f;
            _cooldownAbilityStack = 0;
        }
    }
}
