/*
 * Tweens one canvas group's alpha linearly between transparent and opaque, and returns the tween
 * so callers can wait on it or chain it. Its window hooks are left empty.
 */
using DG.Tweening;
using UnityEngine;

namespace DRARITEC.UI {
    /// <summary>
    /// Full-screen shade between scenes: Show fades its canvas group in, Hide fades it out.
    /// </summary>
    public class Fader : BaseWindow {
        [SerializeField]
        private CanvasGroup _canvasGroup;

        public Tween Show(float fadeInTime) {
            return Fade(1f, fadeInTime);
        }

        /// <summary>
        /// This overloads BaseWindow.Hide(bool) by parameter type; it only fades and reports
        /// nothing to the controller.
        /// </summary>
        public Tween Hide(float fadeOutTime) {
            return Fade(0f, fadeOutTime);
        }

        private Tween Fade(float alpha, float time) {
            // The tween starts from the current alpha, so a fade begun midway takes the full time
            // given to cover what is left.
            return DOTween.To(() => _canvasGroup.alpha, a => _canvasGroup.alpha = a, alpha, time).SetEase(Ease.Linear);
        }

        protected override void OnOpenAction() {
        }

        protected override void OnCloseAction() {
        }

        protected override void OnHideAction(bool isHided) {
        }

        protected override void OnBlockAction(bool isBlocked) {
        }

        public override void OnCustomAction(string action) {
        }
    }
}
