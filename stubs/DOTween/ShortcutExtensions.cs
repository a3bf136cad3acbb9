// Stand-in for DOTween's shortcut extensions (DOMove on Transform; DOColor and DOValue from its UI module).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove also takes a snapping flag, which this stub lacks.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return DOTween.To(target, () => target.color, v => target.color = v, endValue, duration, Color.Lerp);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.value, v => target.value = v, endValue, duration, Mathf.Lerp);
        }
    }
}
