using System;
using DRARITEC.UI.Model;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.UI {
    /// <summary>
    /// A window or popup opened by BaseUIController. Open, Close, Hide and Block run the window's
    /// hook, tell its IWindowComponents and report to the controller at once; Close then destroys it.
    /// </summary>
    public abstract class BaseWindow : SceneObject {
        [SerializeField]
        private WindowId _windowId;

        [SerializeField]
        private WindowType _windowType;

        [Dependency]
        public BaseUIController UIController { get; set; }

        public WindowId WindowId { get { return _windowId; } }
        public WindowType WindowType { get { return _windowType; } }
        public bool IsWindowHided { get; private set; }

        /// <summary>
        /// Whether Hide tells the IWindowComponents; the visibility rules clear it for a window that
        /// is only hidden and shown again.
        /// </summary>
        public bool IsWindowTriggerComponents { get; set; } = true;

        public void Open() {
            OnOpenAction();
            ForComponents(c => c.OnOpen());
            UIController.ReportWindowOpened(this);
        }

        public void Close() {
            OnCloseAction();
            ForComponents(c => c.OnClose());
            UIController.ReportWindowClosed(this);
            Destroy(gameObject);
        }

        public void Hide(bool isHide) {
            IsWindowHided = isHide;
            OnHideAction(isHide);
            if (IsWindowTriggerComponents) {
                ForComponents(c => c.OnSetHide(isHide));
            }
            UIController.ReportWindowSetHide(this, isHide);
        }

        public void Block(bool isBlocked) {
            OnBlockAction(isBlocked);
            ForComponents(c => c.OnSetBlock(isBlocked));
            UIController.ReportWindowSetBlock(this, isBlocked);
        }

        /// <summary>
        /// A window destroyed with its scene, not closed, leaves the controller's list too.
        /// </summary>
        public virtual void OnDestroy() {
            if (UIController != null && UIController.OpenedWindows.Contains(this)) {
                UIController.ReportWindowClosed(this);
            }
        }

        protected abstract void OnOpenAction();
        protected abstract void OnCloseAction();
        protected abstract void OnHideAction(bool isHided);
        protected abstract void OnBlockAction(bool isBlocked);
        public abstract void OnCustomAction(string action);

        private void ForComponents(Action<IWindowComponent> action) {
            foreach (var component in GetComponentsInChildren<IWindowComponent>(true)) {
                action(component);
            }
        }
    }
}
