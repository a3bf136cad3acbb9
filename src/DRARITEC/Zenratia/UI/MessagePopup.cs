/*
 * InitAlert stores the text and a callback, and should be called before the popup opens. Opening
 * wires the OK button to Close, and the close hook then runs the stored callback.
 */
using System;
using DRARITEC.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Zenratia.UI
{
    /// <summary>
    /// A message with an OK button; onClose runs when the popup closes.
    /// </summary>
    public class MessagePopup : BaseWindow
    {
        [SerializeField]
        private Text _text;

        [SerializeField]
        private Button _okButton;

        private Action _onClose;

        public void InitAlert(string text, Action onClose)
        {
            _text.text = text;
            // A null callback is allowed; then closing runs nothing. The callback stays stored
            // until InitAlert is called again.
            _onClose = onClose;
        }

        protected override void OnOpenAction()
        {
            _okButton.onClick.AddListener(Close);
        }

        protected override void OnCloseAction()
        {
            // Runs the callback from the last InitAlert, if there was one.
            _onClose?.Invoke();
        }

        protected override void OnHideAction(bool isHided)
        {
        }

        protected override void OnBlockAction(bool isBlocked)
        {
        }

        public override void OnCustomAction(string action)
        {
        }
    }
}
