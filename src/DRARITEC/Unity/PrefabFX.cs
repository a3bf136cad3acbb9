/*
 * Drives a prefab's effects as one unit. On Play it gathers particle systems, legacy animations,
 * animators and IControlableFX components from the object and its children, inactive ones
 * included, and starts them. The lists are cached and refilled only while empty, so a Play with
 * rescan is needed to see components added later. Update polls every frame until nothing reports
 * playing. Then it clears IsPlaying, pushes the object back to the pool manager given to Play if
 * that manager has it registered, and raises FinishedPlaying. Stop halts everything and runs the
 * same completion check at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic;
using DRARITEC.Generic.Extensions;
using DRARITEC.Unity.ObjectPool;
using UnityEngine;

namespace DRARITEC.Unity
{
    /// <summary>
    /// Plays child components of this game object. Supports animations, particle effects and custom effects - components that implement IControlableFX.
    /// </summary>
    public class PrefabFX : MonoBehaviour
    {
        private readonly List<ParticleSystem> _cachedParticleSystems = new List<ParticleSystem>();
        private readonly List<UnityEngine.Animation> _cachedAnimations = new List<UnityEngine.Animation>();
        private readonly List<Animator> _cachedAnimators = new List<Animator>();
        private readonly List<IControlableFX> _cachedFXs = new List<IControlableFX>();

        [SerializeField]  private string _animatorState;
        [SerializeField]  private bool _autostart;
        protected bool _isPlaying;

        /// <summary>
        /// Hash of _animatorState; 0 makes each animator restart the state it is currently in.
        /// </summary>
        private int _animatorStateId;
        /// <summary>
        /// Set by the last Play call and cleared once the object is pushed back, so one playback
        /// pushes the object at most once.
        /// </summary>
        private IPoolManager _poolManager;

        public IEnumerable<Component> PlayingObjects
        {
            get
            {
                foreach (var ca in _cachedAnimations.Where(ca => ca != null && ca.isPlaying)) yield return ca;
                foreach (var ps in _cachedParticleSystems.Where(ca => ca != null && ca.isPlaying)) yield return ps;
                // An animator is listed while its layer-0 state's normalized time is below 1;
                // custom effects are not listed here.
                foreach (var ca in _cachedAnimators.Where(ca => ca != null && ca.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)) yield return ca;
            }
        }

        public bool IsPlaying { get { return _isPlaying; } }
        public virtual event Action<PrefabFX> FinishedPlaying;

        public void Play(IPoolManager poolManager = null)
        {            
            Play(false, poolManager);
        }

        public void Play(bool rescan, IPoolManager poolManager = null)
        {
            // Activated first, since components on an inactive object do not play.
            gameObject.SetActive(true);

            if (rescan)
            {
                ClearLists();
            }

            FillLists();
            _animatorStateId = _animatorState.IsNotEmpty() ? UnityEngine.Animator.StringToHash(_animatorState) : 0;            

            foreach (var p in _cachedParticleSystems)            
                p.Play(true);
            

            foreach (var a in _cachedAnimations)
            {
                a.Play();
            }

            foreach (var fx in _cachedFXs)
                fx.Play();

            foreach (var an in _cachedAnimators)
            {
                an.enabled = true;                
                // Restarts from normalized time 0 on layer 0.
                an.Play(_animatorStateId != 0 ? _animatorStateId : an.GetCurrentAnimatorStateInfo(0).fullPathHash, layer:0, normalizedTime: 0);                
            }

            _isPlaying = true;

            _poolManager = poolManager;
        }

        /// <summary>
        /// Multiplies the current speeds rather than setting them, so calls compound: two calls
        /// with 2 leave animations at four times their earlier speed. Only Animation and Animator
        /// components are started here.
        /// </summary>
        public void Play(float speedFactor, IPoolManager poolManager = null)
        {            
            FillLists();            
            _animatorStateId = _animatorState.IsNotEmpty() ? UnityEngine.Animator.StringToHash(_animatorState) : 0;
            
            foreach (var a in _cachedAnimations)
            {
                foreach (AnimationState state in a)
                {
                    state.speed *= speedFactor;
                }
                a.Play();
            }            

            foreach (Animator an in _cachedAnimators)
            {
                an.enabled = true;
                an.speed *= speedFactor;
                an.Play(_animatorStateId != 0 ? _animatorStateId : an.GetCurrentAnimatorStateInfo(0).fullPathHash, layer:0, normalizedTime: 0);
            }

            _isPlaying = true;

            _poolManager = poolManager;
        }

        public void Stop(bool clear)
        {
            if (!_isPlaying)
                return;

            foreach (var p in _cachedParticleSystems)
            {
                p.Stop();
                if (clear) p.Clear();
            }

            foreach (var a in _cachedAnimations)
            {
                a.Stop();
            }

            foreach (Animator an in _cachedAnimators)
            {
                // Update treats disabled animators as finished.
                an.enabled = false;
            }

            foreach (IControlableFX fx in _cachedFXs)            
                fx.Stop(clear);
            
            // Runs the completion check now: if every component reports stopped, the pool push and
            // FinishedPlaying happen within this call, otherwise a later frame handles them.
            Update();
        }

        private void ClearLists()
        {
            _cachedParticleSystems.Clear();
            _cachedAnimations.Clear();
            _cachedFXs.Clear();
            _cachedAnimators.Clear();
        }

        private void FillLists()
        {
            // Each list is scanned only while empty, so a kind with no components is searched
            // again on every Play.
            if (!_cachedParticleSystems.Any())
                _cachedParticleSystems.AddRange(GetComponentsInChildren<ParticleSystem>(true));

            if (!_cachedAnimations.Any())
                _cachedAnimations.AddRange(GetComponentsInChildren<UnityEngine.Animation>(true));

            if (!_cachedFXs.Any())
                _cachedFXs.AddRange(GetComponentsInChildren(typeof(IControlableFX), true).Select(o => (IControlableFX)o));

            if (!_cachedAnimators.Any())
                _cachedAnimators.AddRange(GetComponentsInChildren<Animator>(true));
        }

        void Update()
        {
            if (!_isPlaying)
                return;            
            
            // Any component still playing defers completion to a later frame; destroyed entries
            // compare equal to null and count as finished.
            if (!_cachedAnimations.All(ca => ca == null || !ca.isPlaying))
                return;

            if (!_cachedParticleSystems.All(ps => ps == null || !ps.isPlaying))
                return;

            if (!_cachedFXs.All(f => f == null || !f.IsPlaying))
                return;

            // The integer part of normalizedTime counts loops, so a looping state counts as
            // finished after its first pass.
            if (!_cachedAnimators.All(a => a == null || !a.enabled || a.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1))
                return;

            _isPlaying = false;

            if (_poolManager != null && _poolManager.IsObjectRegistered(gameObject))
            {
                // The push happens before FinishedPlaying is raised, so listeners see the object
                // already back in the pool.
                _poolManager.Push(gameObject);
                _poolManager = null;
            }
            
            FinishedPlaying.Dispatch(this);
        }

        void Start()
        {
            // Plays with no pool manager, so this playback ends without a push.
            if (_autostart)
                Play();
        }
    }
}
