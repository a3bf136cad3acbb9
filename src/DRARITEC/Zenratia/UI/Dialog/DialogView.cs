/*
 * Shows one dialog line in one of two speech-bubble buttons, with up to two answer buttons, and
 * raises DialogEnd when the player dismisses it. ShowDialog checks the button counts and rewires
 * the click handlers. It then fills the bubble's text, icon and sound from one key and starts a
 * coroutine that plays the show animations. Each step waits on a button's State, which
 * AnimatedButton sets from animation events. A click on the bubble or on an answer runs a hide
 * sequence that ends in OnDialogEnd. That call passes an empty string or the chosen answer's
 * index. The optional ability button is hidden while answers are shown and brought back after one
 * is picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Zenratia.Config;
using DRARITEC.NodeQuestSystem.Data;
using DRARITEC.UI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.UI;
using UnityUi.Localization;
using UnityUi.Widgets;

namespace DRARITEC.Zenratia.UI.Dialog
{
    public class DialogView : SceneObject, IDialogView, IWindowComponent
    {
        /// <summary>
        /// A speaker equal to this value gets the last dialog button, and any other speaker gets
        /// the first.
        /// </summary>
        private const string PlayerKey = "Player"; 


        [SerializeField] private List<AnswerButton> _answerButtons;
        [SerializeField] private List<DialogButton> _dialogButtons;

        /// <summary>
        /// These three flags are only stored and exposed through the setters and properties below;
        /// nothing in this class reads them.
        /// </summary>
        private bool _isShowDialogActive;
        private bool _isReplayDialogActive;
        private bool _isSkipDialogActive;

        public event Action<string> DialogEnd;

        public bool IsShowDialogActive => _isShowDialogActive;
        public bool IsReplayDialogActive => _isReplayDialogActive;
        public bool IsSkipDialogActive => _isSkipDialogActive;
        public List<DialogButton> DialogButtons => _dialogButtons;
        public List<AnswerButton> AnswerButtons => _answerButtons;
        /// <summary>
        /// Optional; each use below checks it for null, so the dialog runs without it.
        /// </summary>
        public AnimatedButton AbilityButtons { get; set; }
        /// <summary>
        /// Set by ShowDialog and cleared by HideDialog and OnDialogEnd; the coroutines dereference
        /// it, so they must only run between those calls.
        /// </summary>
        public DialogButton CurrentDialogButton { get; private set; }

        public void OnSetHide(bool isHided)
        {
        }

        public void OnSetBlock(bool isBlocked)
        {
        }

        public void OnOpen()
        {
           
        }

        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// This runs on every ShowDialog; OnClick replaces the buttons' earlier listeners.
        /// </summary>
        private void SetupButtons()
        {
            if (AbilityButtons != null)
            {
                AbilityButtons.State = AnimatedButtonState.Visible;
            }

            for (var i = 0; i < _answerButtons.Count; i++)
            {
               // Resetting State to Hiden makes the show coroutine wait for a fresh ShowEnd
               // instead of finishing early on a Visible state left over from the previous line.
               _answerButtons[i].State = AnimatedButtonState.Hiden;
               _answerButtons[i].OnClick((button) =>
                { 
                    // The index is the button's position in the list, 0 or 1, and it is later
                    // reported to DialogEnd as "0" or "1".
                    var index = _answerButtons.IndexOf((AnswerButton)button);
                    StartCoroutine(OnAnswerButtonClick(index));
                });
            }

            for (var i = 0; i < _dialogButtons.Count; i++)
            {
                _dialogButtons[i].State = AnimatedButtonState.Hiden;
                _dialogButtons[i].OnClick((button) =>
                { 
                    StartCoroutine(OnDialogButtonClick());
                });
            }
        }

        public void OnClose()
        {
            DialogSetting.StopSoundDialog();
        }

        public void SetShowDialogActive(bool isActive)
        {
            _isShowDialogActive = isActive;
        }


        public void SetReplayDialogActive(bool isActive)
        {
            _isReplayDialogActive = isActive;
        }

        public void SetSkipDialogActive(bool isActive)
        {
            _isSkipDialogActive = isActive;
        }

        public void ShowDialog(bool isImmidiate, DialogData currentDialog)
        {
            // Either list not of size 2 throws.
            if (_answerButtons.Count != 2 || _dialogButtons.Count != 2)
            {
                throw new Exception("[DialogView] Buttons count must be 2");
            }
            SetupButtons();

            // The same key drives the localized text, the icon, the speaker choice and the sound,
            // so a manual line needs entries under ManualText in each of them.
            string textKey = currentDialog.Manual ? currentDialog.ManualText : currentDialog.LocalizationKey;
            string text = Localization.Get(textKey);
            Sprite icon = DialogSetting.GetIcon(textKey);
            string speaker = DialogSetting.GetSpeaker(textKey);
            CurrentDialogButton = GetSpeakerDialogButton(speaker);
            CurrentDialogButton.Text.text = text;
            CurrentDialogButton.Image.overrideSprite = icon;

            if (currentDialog.Btns.Any())
            {
                // Labels are assigned by position: Btns[0] goes to the first answer button and
                // Btns[1] to the second.
                for (var i = 0; i < currentDialog.Btns.Count; i++)
                {
                    _answerButtons[i].Text.text = Localization.Get(currentDialog.Btns[i]);
                }
            }
            DialogSetting.PlaySoundDialog(textKey);
            // With answers, the coroutine shows the answer buttons and waits for a choice; without
            // any, the bubble itself becomes the button that ends the line.
            StartCoroutine(ShowDialog(currentDialog.Btns.Count > 0));
        }

        /// <summary>
        /// Takes the line on screen down without an answer: the running show stops, and the bubble and
        /// answers still up play their Hide. DialogEnd does not fire.
        /// </summary>
        public void HideDialog()
        {
            // Stopping the coroutines also ends their pending waits, so a half-finished show
            // cannot later turn the buttons interactable again.
            StopAllCoroutines();
            SetAllButtonsInteractable(false);
            DialogSetting.StopSoundDialog();
            // Only active buttons get Hide, because a button is deactivated at HideEnd and playing
            // Hide again on it would not run.
            foreach (var button in _dialogButtons.Concat<AnimatedButton>(_answerButtons).Where(x => x.gameObject.activeSelf))
            {
                button.SetAnimatorParameter(AnimatorParameter.Hide);
            }
            CurrentDialogButton = null;
        }

        public void SetAbilityButtonsInteractable(bool value)
        {

        }

        public void SetAnswerButtonsInteractable(bool value)
        {
            foreach (var button in AnswerButtons)
            {
                button.Button.interactable = value;
            }
        }

        public void SetDialogButtonInteractable(bool value)
        {
            foreach (var button in DialogButtons)
            {
                button.Button.interactable = value;
            }
        }

        public void SetAllButtonsInteractable(bool value)
        {
            SetAbilityButtonsInteractable(value);
            SetAnswerButtonsInteractable(value);
            SetDialogButtonInteractable(value);
        }

        /// <summary>
        /// A bubble click uses the default empty string; answer clicks pass the index as text.
        /// CurrentDialogButton is cleared before the event, so a handler that calls ShowDialog sets
        /// a new one that is not overwritten.
        /// </summary>
        private void OnDialogEnd(string clickedButtonIndex = "")
        {
            CurrentDialogButton = null;
            DialogEnd?.Invoke(clickedButtonIndex);
        }

        private DialogButton GetSpeakerDialogButton(string speaker)
        {

            // For example, speaker "Player" gets _dialogButtons[1] in the required two-item list,
            // and every other speaker gets _dialogButtons[0].
            return speaker == PlayerKey
                ? _dialogButtons.Last()
                : _dialogButtons.First();
        }

        private IEnumerator ShowDialog(bool isDialogWithAnswer)
        {
            // All buttons stay locked while animations play, so a click cannot start a second
            // sequence midway.
            SetAllButtonsInteractable(false);
            CurrentDialogButton.SetAnimatorParameter(AnimatorParameter.Show);
            // WaitUntil checks each frame until the bubble's ShowEnd event sets it Visible.
            yield return new WaitUntil(() => CurrentDialogButton.State == AnimatedButtonState.Visible);
           
            if (isDialogWithAnswer)
            {
                if (AbilityButtons != null)
                {
                    AbilityButtons.SetAnimatorParameter(AnimatorParameter.Hide);
                    // The answers appear only after the ability button has finished hiding.
                    yield return new WaitUntil(() => AbilityButtons.State == AnimatedButtonState.Hiden);
                }
                foreach (var answerPair in AnswerButtons)
                {
                    answerPair.SetAnimatorParameter(AnimatorParameter.Show);
                }
                // The answers are enabled only once both report Visible, so neither can be clicked
                // mid-animation.
                yield return new WaitUntil(() => AnswerButtons.All(x => x.State == AnimatedButtonState.Visible));
                SetAnswerButtonsInteractable(true);
            }
            else
            {
                // With no answers, clicking the bubble starts OnDialogButtonClick, which ends the
                // line.
                SetDialogButtonInteractable(true);
            }
        }

        private IEnumerator OnDialogButtonClick()
        {
            SetAllButtonsInteractable(false);
            CurrentDialogButton.SetAnimatorParameter(AnimatorParameter.Hide);
            yield return new WaitUntil(() => CurrentDialogButton.State == AnimatedButtonState.Hiden);
            OnDialogEnd();
        }

        private IEnumerator OnAnswerButtonClick(int index)
        {
            SetAllButtonsInteractable(false);
            for (var i = 0; i < AnswerButtons.Count; i++)
            {
                if (i == index)
                {
                    // The chosen answer plays Select and the others play Hide. The wait below
                    // needs every answer Hiden, and only HideEnd sets that, so the Select clip
                    // must also raise HideEnd.
                    AnswerButtons[i].SetAnimatorParameter(AnimatorParameter.Select);
                }
                else
                {
                    AnswerButtons[i].SetAnimatorParameter(AnimatorParameter.Hide);
                }
            }
            yield return new WaitUntil(() => AnswerButtons.All(x => x.State == AnimatedButtonState.Hiden));
            // The ability button comes back before the bubble hides, so it is visible again when
            // DialogEnd fires.
            if (AbilityButtons != null)
            {
                AbilityButtons.SetAnimatorParameter(AnimatorParameter.Show);
                yield return new WaitUntil(() => AbilityButtons.State == AnimatedButtonState.Visible);
            }
            CurrentDialogButton.SetAnimatorParameter(AnimatorParameter.Hide);
            yield return new WaitUntil(() => CurrentDialogButton.State == AnimatedButtonState.Hiden);
            OnDialogEnd(index.ToString());
        }

    }
}
