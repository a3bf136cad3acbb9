/*
 * Tracks which Animator states each layer is in from frame to frame and calls registered handlers
 * when states are entered, left, ticked or reach a normalized time. States live in _states, keyed
 * by Animator.StringToHash of their full path, and are created on registration or when first seen.
 * Update must be called each frame; it compares each layer's current and transition-target states
 * with those stored from the previous frame. Tag handlers fire alongside enter and leave by
 * matching the state's tag hash, and when curves are given the animator speed follows the active
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Generic.Monads;
using JetBrains.Annotations;
using UnityEngine;

namespace DRARITEC.Unity.AnimationUtils {
  public class AnimatorStateHandler {
    /// <summary>
    /// Keyed by full path hash; also holds states registered from curves, keyed by the hash of
    /// their animation name.
    /// </summary>
    private readonly Dictionary<int, AnimatorState>        _states = new Dictionary<int, AnimatorState>();
    /// <summary>
    /// Local copy of the bool parameters written through the indexer.
    /// </summary>
    private readonly Dictionary<string, bool>              _flags  = new Dictionary<string, bool>();
    private readonly List<TaggedHandler>                   _taggedEnterHandlers = new List<TaggedHandler>();
    private readonly List<TaggedHandler>                   _taggedLeaveHandlers = new List<TaggedHandler>();
    private readonly Animator                              _animator;
    private readonly bool                                  _updateSpeedFromCurves;
    
    /// <summary>
    /// Per layer, the states seen on the previous Update; a list rather than a set, because a self
    /// transition holds the same state twice.
    /// </summary>
    private Dictionary<int, List<AnimatorState>> _lastStates = 
      new Dictionary<int, List<AnimatorState>>();
    
    public AnimatorStateHandler(Animator animator, [CanBeNull] List<SpeedCurveParameters> curves = null) {
      _animator = animator;
      if (curves != null) {
        curves.ForEach(c => {
          // Dictionary.Add throws ArgumentException when two curves share an animation name.
          _states.Add(Animator.StringToHash(c.AnimationName), new AnimatorState(c.AnimationName, c.Curve));
        });
        // Set whenever a list is passed, even an empty one.
        _updateSpeedFromCurves = true;
      }
    }
    
    public Animator Animator {
      get { return _animator; }
    }
    
    /// <summary>
    /// Reading returns the cached value, or false for a flag never set; it never queries the
    /// Animator, so parameters changed elsewhere are not seen.
    /// </summary>
    public bool this[string flagName] {
      get {
        bool value;
        return _flags.TryGetValue(flagName, out value) && value;
      }
      set {
        _flags[flagName] = value;
        _animator.SetBool(flagName, value);
      }
    }

    public event System.Action<Animator, int> OnTransitionBegin;

    public void AddTaggedEnterHandler(string tag, System.Action handler) {
      _taggedEnterHandlers.Add(new TaggedHandler(tag, handler));
    }

    public void AddTaggedLeaveHandler(string tag, System.Action handler) {
      _taggedLeaveHandlers.Add(new TaggedHandler(tag, handler));
    }
    
    /// <summary>
    /// This and the other Add methods create the state on first use, so handlers can be registered
    /// before the animator ever reaches it.
    /// </summary>
    public void AddHandlerEveryTick(string fullPath, System.Action handler) {
      var fullPathHash = Animator.StringToHash(fullPath);
      if (!_states.ContainsKey(fullPathHash)) {
        _states.Add(fullPathHash, new AnimatorState(fullPath));
      }
      _states[fullPathHash].AddHandlerEveryTick(handler);
    }

    public void AddEnterHandler(string fullPath, System.Action handler) {
      var fullPathHash = Animator.StringToHash(fullPath);
      if (!_states.ContainsKey(fullPathHash)) {
        _states.Add(fullPathHash, new AnimatorState(fullPath));
      }
      _states[fullPathHash].AddEnterHandler(handler);
    }

    public void AddLeaveHandler(string fullPath, System.Action handler) {
      var fullPathHash = Animator.StringToHash(fullPath);
      if (!_states.ContainsKey(fullPathHash)) {
        _states.Add(fullPathHash, new AnimatorState(fullPath));
      }
      _states[fullPathHash].AddLeaveHandler(handler);
    }

    public void AddHandler(string fullPath, System.Action handler, float normalizedTime) {
      var fullPathHash = Animator.StringToHash(fullPath);
      if (!_states.ContainsKey(fullPathHash)) {
        _states.Add(fullPathHash, new AnimatorState(fullPath));
      }
      _states[fullPathHash].AddHandler(normalizedTime, handler);
    }

    public bool HasHandler(string fullPath, System.Action handler) {
      var fullPathHash = Animator.StringToHash(fullPath);
      AnimatorState animState;
      if (!_states.TryGetValue(fullPathHash, out animState)) {
        return false;
      }
      return animState.HasHandler(handler);
    }

    public void RemoveHandler(string fullPath, System.Action handler) {
      var fullPathHash = Animator.StringToHash(fullPath);
      // Indexes directly, so removing from a path that never had a handler throws
      // KeyNotFoundException; HasHandler checks without throwing.
      _states[fullPathHash].RemoveHandler(handler);
    }

    public void RemoveEnterHandler(string fullPath, System.Action handler) {
      var fullPathHash = Animator.StringToHash(fullPath);
      _states[fullPathHash].RemoveEnterHandler(handler);
    }

    public void RemoveLeaveHandler(string fullPath, System.Action handler) {
      var fullPathHash = Animator.StringToHash(fullPath);
      _states[fullPathHash].RemoveLeaveHandler(handler);
    }
    
    public void Update() {
      if (_animator != null) {
        for (var layer = 0; layer < _animator.layerCount; layer++) {
          //Текущий Animator-стейт.
          var animatorState = GetCurrentAnimatorState(layer);
          //Следующий Animator-стейт.
          var nextAnimatorState = GetNextAnimatorState(layer);
          
          // Current state first, then the transition target when there is one.
          var states = new List<AnimatorState>(2) {animatorState};
          
          if (nextAnimatorState != null) {
            states.Add(nextAnimatorState);
            // During a transition the speed follows the target state.
            UpdateSpeed(nextAnimatorState);
          } else {
            UpdateSpeed(animatorState);
          }
          
        if(!_lastStates.ContainsKey(layer)) {
          _lastStates[layer]= new List<AnimatorState>(0);
        }
          
          // A transition from a state back to itself lists that state twice, once per visit. As
          // it begins, the state is left and entered again; it is still updated once per frame.
          var reentered = nextAnimatorState == animatorState && _lastStates[layer].Count(s => s == animatorState) < 2;
          
          //Если пришло событие на Exit в текущем стейте.
          foreach (var animatorState2 in _lastStates[layer].Distinct()) {
            // Leave runs before enter, for each distinct state of the last frame that is absent
            // now. Example: frame 1 holds [A], frame 2 starts a self transition [A, A]; A appeared
            // once before, so it is left and entered; frame 3 still holds [A, A], two copies, so
            // nothing repeats.
            if (!states.Contains(animatorState2) || reentered) {
              _taggedLeaveHandlers.Where(h => h.TagHash == animatorState2.TagHash)
                .ForEach(h => h.Handler());
              animatorState2.Leave();
            }
          }

          var anyStateEntered = false;
          //Следующий (переходный) стейт.
          foreach (var animatorState2 in states.Distinct()) {
            // Tagged handlers run before the state's own Enter.
            if (!_lastStates[layer].Contains(animatorState2) || reentered) {
              _taggedEnterHandlers.Where(h => h.TagHash == animatorState2.TagHash)
                .ForEach(h => h.Handler());
              animatorState2.Enter();
              anyStateEntered = true;
            }
          }
          
          // Raised at most once per layer per frame, however many states were entered.
          if (anyStateEntered && OnTransitionBegin != null) {
            OnTransitionBegin(_animator, layer);
          }
          
          //Обновляем состояния.
          foreach (var animatorState2 in states.Distinct()) {
            animatorState2.Update();
          }
          
          // Keeps this frame's list, duplicates included, for the next comparison.
          _lastStates[layer] = states;
        }
      }
    }
    /// <summary>
    /// Always returns a state, registering an unseen current state; refreshes the stored info and
    /// tag hash so tag handlers match the latest value.
    /// </summary>
    private AnimatorState GetCurrentAnimatorState(int layer) {
      var animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(layer);
      AnimatorState res;
      if (_states.TryGetValue(animatorStateInfo.fullPathHash, out res)) {
        res.AnimatorStateInfo = animatorStateInfo;
        res.TagHash = animatorStateInfo.tagHash;
        return res;
      }
      var state = new AnimatorState(animatorStateInfo);
      _states.Add(animatorStateInfo.fullPathHash, state);
      return state;
    }

    /// <summary>
    /// Returns null outside a transition and for a target never registered, so such targets get no
    /// enter, update or speed change until they become current.
    /// </summary>
    private AnimatorState GetNextAnimatorState(int layer) {
      if (!_animator.IsInTransition(layer)) {
        return null;
      }
      var nextAnimatorStateInfo = _animator.GetNextAnimatorStateInfo(layer);
      AnimatorState res;
      if (_states.TryGetValue(nextAnimatorStateInfo.fullPathHash, out res)) {
        res.AnimatorStateInfo = nextAnimatorStateInfo;
        res.TagHash = nextAnimatorStateInfo.tagHash;
        return res;
      }
      return null;
    }

    private void UpdateSpeed(AnimatorState state) {
      if (_updateSpeedFromCurves) {
        _animator.speed = state.Speed;
      }
    }

    /// <summary>
    /// Returns the fractional part only above 1, e.g. 2.3 gives about 0.3; values of 1 or less,
    /// negatives included, come back unchanged.
    /// </summary>
    private float GetDecimalFraction(float floatValue) {
      if (floatValue > 1) {
        return floatValue - (int)floatValue;
      }
      return floatValue;
    }

    private class TaggedHandler {
      public TaggedHandler(string tag, System.Action handler) {
        Handler = handler;
        // Hashed with the same function as AnimatorStateInfo.tagHash so it can be compared with a
        // state's TagHash.
        TagHash = Animator.StringToHash(tag);
      }

      public int TagHash { get; private set; }

      public System.Action Handler { get; private set; }
    }
  }
}
