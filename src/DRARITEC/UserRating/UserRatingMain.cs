/*
 * Runs a one-time Android rating prompt through AndroidAlertMain alerts and stores in PlayerPrefs
 * when the prompt must stop appearing. TryToShow checks that flag, then asks whether the user
 * likes the game. Yes leads to a rate request that can open the store page, and No leads to a
 * feedback request that can open a mail link. Every handler first detaches all handlers of its own
 * dialog, so one dialog's answers never trigger another's handlers. Accepting or declining either
 * request sets the flag, while choosing later leaves it unset so a later TryToShow asks again.
 */
using UnityEngine;
using UnityUi.Localization;

namespace DRARITEC.UserRating
{
    public class UserRatingMain : MonoBehaviour
    {
        #region Fields
        
        /// <summary>
        /// PlayerPrefs key; a stored value of 1 blocks further prompts.
        /// </summary>
        public const string ReviewShown = "ReviewShown"; // Was review window shown
        
        [SerializeField, Tooltip ("Идентификатор бесплатного приложения в AppStore. Используется только под iOS в OpenStoreReviewPage(). Имеет вид id1245678901")]
        private string _appStoreFreeAppId;
        
        [SerializeField, Tooltip ("Идентификатор платного приложения в AppStore. Используется только под iOS в OpenStoreReviewPage(). Имеет вид id1245678901")]
        private string _appStorePaidAppId;

        /// <summary>
        /// Filled from Application.identifier in Awake and used to build the store URL.
        /// </summary>
        private string bundleId = string.Empty;

        /// <summary>
        /// Начальный вопрос (Вам нравится наше приложение?)
        /// </summary>
        [SerializeField] 
        private string _reviewStartQuestion = "Вам нравится наша игра?";
        [SerializeField] 
        private string _reviewStartQuestionYes = "Да";
        [SerializeField]
        private string _reviewStartQuestionNo = "Не очень";

        /// <summary>
        /// Предложение оставить рейтинг
        /// </summary>
        [SerializeField] 
        private string _reviewPleaseRate = "Поставьте, пожалуйста, нам оценку!";
        [SerializeField] 
        private string _reviewPleaseRateYes = "Да";
        [SerializeField]
        private string _reviewPleaseRateNo = "Нет, спасибо";
        [SerializeField]
        private string _reviewPleaseRateLater = "Напомнить позже";
        
        /// <summary>
        /// Предложение оставить отзыв
        /// </summary>
        [SerializeField] 
        private string _reviewPleaseFeedback = "Расскажите, пожалуйста, что вы думаете об игре?";
        [SerializeField] 
        private string _reviewPleaseFeedbackYes = "Да";
        [SerializeField]
        private string _reviewPleaseFeedbackNo = "Нет, спасибо";
        [SerializeField]
        private string _reviewPleaseFeedbackLater = "Напомнить позже";

        #endregion

        #region Properties

        public static UserRatingMain Instance { get; private set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Вызывается при создании объекта. Если экземпляр уже существует, уничтожает новый объект.
        /// </summary>
        protected void Awake()
        {
            bundleId = Application.identifier;

            // A second instance logs an error and destroys its own object, leaving Instance
            // pointing at the first.
            if (Instance != null)
            {
                Debug.LogError ("[UserRating] UserRatingMain already created");
                Destroy (gameObject);
                return;
            }
            Instance = this;

            // Keeps the singleton alive across scene loads, so Instance stays valid.
            DontDestroyOnLoad (gameObject);
            Debug.Log ("[UserRating] UserRating started");
        }
        
        /// <summary>
        /// Сбрасывает ссылку на экземпляр.
        /// </summary>
        protected void OnDestroy()
        {
            // Only the registered instance clears the reference, so destroying a duplicate does
            // not null out the original.
            if (Instance == this)
            {
                Instance = null;
            }
        }
        #endregion

        #region Auxiliary Functions

        public void OpenStoreReviewPage()
        {
            // Uses the Android market URL scheme with this app's identifier.
            Application.OpenURL("market://details?id=" +bundleId );
        }
        
        public void OpenFeedbackPage()
        {
            Application.OpenURL ("mailto:support@studio.example");
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Public entry point; whether anything appears depends on the stored flag.
        /// </summary>
        public void TryToShow()
        {
            TryToShowNativeUserRatingDialog();
        }

        #endregion

        #region Native User Rating Functions
        
        /// <summary>
        /// Показывает нативное окно выбора оценки приложения.
        /// Если уже показывали, то не сработает
        /// </summary>
        private void TryToShowNativeUserRatingDialog()
        {
            if (!CanShowReview())
            {
                Debug.Log("[UsetRating] Rate dialog was already shown" );
                return;
            }
            ShowAndroidReviewWindow ();
        }
        
        #endregion

        #region Android User Rating Functions

        /// <summary>
        /// The ?? falls back to the key only when Get returns null, so an empty translation is
        /// shown as empty text.
        /// </summary>
        private string Loc(string key)
        {
            var loc = Localization.Get(key);
            return loc ?? key;
        }

        private void ShowAndroidReviewWindow()
        {
            // Handlers are attached before the alert is shown so the button press reaches them.
            AndroidAlertMain.Instance.OkButtonPressed += OnStartQuestionYes;
            AndroidAlertMain.Instance.CancelButtonPressed += OnStartQuestionNo;
            AndroidAlertMain.Instance.ShowAlertOkCancel("", Loc(_reviewStartQuestion), 
                Loc(_reviewStartQuestionYes), Loc(_reviewStartQuestionNo));
        }

        private void OnStartQuestionYes()
        {
            // Detaching the first dialog's handlers before showing the next keeps this dialog's OK
            // from also running OnStartQuestionYes.
            AndroidAlertMain.Instance.OkButtonPressed -= OnStartQuestionYes;
            AndroidAlertMain.Instance.CancelButtonPressed -= OnStartQuestionNo;
            
            AndroidAlertMain.Instance.OkButtonPressed += OnRateOk;
            AndroidAlertMain.Instance.CancelButtonPressed += OnRateCancel;
            AndroidAlertMain.Instance.NeutralButtonPressed += OnRateLater;
            // Three-button alert: OK rates, Cancel declines, and Neutral means remind later.
            AndroidAlertMain.Instance.ShowAlertOkCancelNeutral("", Loc(_reviewPleaseRate), 
                Loc(_reviewPleaseRateYes), Loc(_reviewPleaseRateNo), Loc(_reviewPleaseRateLater));
        }

        private void OnStartQuestionNo()
        {
            AndroidAlertMain.Instance.OkButtonPressed -= OnStartQuestionYes;
            AndroidAlertMain.Instance.CancelButtonPressed -= OnStartQuestionNo;
            
            AndroidAlertMain.Instance.OkButtonPressed += OnFeedbackOk;
            AndroidAlertMain.Instance.CancelButtonPressed += OnFeedbackCancel;
            AndroidAlertMain.Instance.NeutralButtonPressed += OnFeedbackLater;
            AndroidAlertMain.Instance.ShowAlertOkCancelNeutral("", Loc(_reviewPleaseFeedback), 
                Loc(_reviewPleaseFeedbackYes), Loc(_reviewPleaseFeedbackNo), Loc(_reviewPleaseFeedbackLater));
        }


        private void OnRateOk()
        {
            AndroidAlertMain.Instance.OkButtonPressed -= OnRateOk;
            AndroidAlertMain.Instance.CancelButtonPressed -= OnRateCancel;
            AndroidAlertMain.Instance.NeutralButtonPressed -= OnRateLater;
            // Opens the store and also sets the flag through OpenStoreUrl.
            OpenStoreUrl();
        }

        private void OnRateCancel()
        {
            AndroidAlertMain.Instance.OkButtonPressed -= OnRateOk;
            AndroidAlertMain.Instance.CancelButtonPressed -= OnRateCancel;
            AndroidAlertMain.Instance.NeutralButtonPressed -= OnRateLater;
            DontShowReviewAgain();
        }

        /// <summary>
        /// Only detaches handlers; the flag stays unset.
        /// </summary>
        private void OnRateLater()
        {
            AndroidAlertMain.Instance.OkButtonPressed -= OnRateOk;
            AndroidAlertMain.Instance.CancelButtonPressed -= OnRateCancel;
            AndroidAlertMain.Instance.NeutralButtonPressed -= OnRateLater;
        }
        
        private void OnFeedbackOk()
        {
            AndroidAlertMain.Instance.OkButtonPressed -= OnFeedbackOk;
            AndroidAlertMain.Instance.CancelButtonPressed -= OnFeedbackCancel;
            AndroidAlertMain.Instance.NeutralButtonPressed -= OnFeedbackLater;
            OpenFeedbackForm();
        }

        private void OnFeedbackCancel()
        {
            AndroidAlertMain.Instance.OkButtonPressed -= OnFeedbackOk;
            AndroidAlertMain.Instance.CancelButtonPressed -= OnFeedbackCancel;
            AndroidAlertMain.Instance.NeutralButtonPressed -= OnFeedbackLater;
            DontShowReviewAgain();
        }

        private void OnFeedbackLater()
        {
            AndroidAlertMain.Instance.OkButtonPressed -= OnFeedbackOk;
            AndroidAlertMain.Instance.CancelButtonPressed -= OnFeedbackCancel;
            AndroidAlertMain.Instance.NeutralButtonPressed -= OnFeedbackLater;
        }

        /// <summary>
        /// A missing key reads as 0, so a fresh install can show the prompt.
        /// </summary>
        private static bool CanShowReview()
        {
            return PlayerPrefs.GetInt (ReviewShown, 0) == 0;
        }
        
        private void OpenFeedbackForm()
        {
            OpenFeedbackPage();
            DontShowReviewAgain();
        }

        private void OpenStoreUrl()
        {
            OpenStoreReviewPage();
            DontShowReviewAgain();
        }
        
        /// <summary>
        /// PlayerPrefs.Save writes the flag to storage now instead of waiting for the application
        /// to quit.
        /// </summary>
        private static void DontShowReviewAgain()
        {
            PlayerPrefs.SetInt (ReviewShown, 1);
            PlayerPrefs.Save();
        }
        
        #endregion
    }
}
