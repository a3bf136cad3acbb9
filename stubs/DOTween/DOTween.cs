// Stand-in for DOTween's DOTween class: keeps the running tweens and steps them each frame of the engine
// stand-in (EngineDriver.FrameUpdate) by Time.deltaTime.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        static DOTween()
        {
            EngineDriver.FrameUpdate += Update;
            EngineDriver.Resetting += _tweens.Clear;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return To(null, () => getter(), v => setter(v), endValue, duration, Mathf.Lerp);
        }

        /// <summary>Kills the tweens of the target without completing them; returns how many.</summary>
        public static int Kill(object targetOrId)
        {
            // DOTween's Kill also takes a flag that completes the tweens as they are killed; this
            // stub has no such argument.
            var killed = _tweens.Where(t => t.Active && Equals(t.Target, targetOrId)).ToList();
            foreach (var tween in killed)
                tween.Active = false;
            return killed.Count;
        }

        internal static Tweener To<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var start = default(T);
            var tween = new Tweener(target, duration, () => start = getter(), t => setter(lerp(start, endValue, t)));
            _tweens.Add(tween);
            return tween;
        }

        private static void Update()
        {
            foreach (var tween in _tweens.ToList())
            {
                if (!tween.Active || !tween.IsPlaying())
                    continue;
                try
                {
                    tween.Step(Time.deltaTime);
                }
                catch (Exception e)
                {
                    tween.Active = false;
                    Debug.LogException(e);
                }
            }
            _tweens.RemoveAll(t => !t.Active);
        }
    }
}
