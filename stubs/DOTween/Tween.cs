// Stand-in for DOTween's Tween, Tweener and Ease: a tween captures its start value once its delay has
// passed, then eases towards the end value over its duration and calls OnComplete when it gets there.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public abstract class Tween
    {
        internal readonly object Target;
        internal bool Active = true;
        internal float Delay;
        internal Ease Ease = Ease.OutQuad;
        internal TweenCallback OnCompleteCallback;
        private readonly float _duration;
        private readonly Action _start;
        private readonly Action<float> _apply;
        private float _elapsed;
        private bool _started;
        private bool _playing = true;

        internal Tween(object target, float duration, Action start, Action<float> apply)
        {
            Target = target;
            _duration = duration;
            _start = start;
            _apply = apply;
        }

        public void Play()
        {
            _playing = true;
        }

        public void Pause()
        {
            _playing = false;
        }

        public bool IsPlaying()
        {
            return Active && _playing;
        }

        /// <summary>Jumps to the end value and calls OnComplete at once.</summary>
        public void Complete()
        {
            if (!Active)
                return;
            Begin();
            _apply(1f);
            Finish();
        }

        internal void Step(float deltaTime)
        {
            // A tween whose target object was destroyed is dropped, as DOTween's safe mode does.
            if (Target is UnityEngine.Object unityObject && !UnityEngine.Object.IsAlive(unityObject))
            {
                Active = false;
                return;
            }
            _elapsed += deltaTime;
            if (_elapsed < Delay)
                return;
            Begin();
            var t = _duration > 0f ? Mathf.Clamp01((_elapsed - Delay) / _duration) : 1f;
            _apply(Ease == Ease.Linear ? t : t * (2f - t));
            if (t >= 1f)
                Finish();
        }

        private void Begin()
        {
            if (_started)
                return;
            _started = true;
            _start();
        }

        private void Finish()
        {
            Active = false;
            OnCompleteCallback?.Invoke();
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action start, Action<float> apply) : base(target, duration, start, apply)
        {
        }
    }
}
