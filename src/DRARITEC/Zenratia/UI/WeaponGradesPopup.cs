/*
 * Shows a weapon's current grade stats, the gain from the next grade, the upgrade price and the
 * upgrade buttons. Init stores the weapon and its grade info and draws the view. The enabled
 * upgrade button upgrades, redraws and reports the spend to statistics. The inactive button opens
 * a not-enough-money alert. At max level only current values are drawn, the price panel is hidden
 * and the full-upgrade view is shown.
 */
using DRARITEC.Zenratia.EntityController;
using DRARITEC.Zenratia.ScriptableObjects;
using DRARITEC.Zenratia.Statisctics;
using DRARITEC.UI;
using UnityDI;
using UnityEngine;
using UnityEngine.UI;
using UnityUi.Localization;

namespace DRARITEC.Zenratia.UI
{
    public class WeaponGradesPopup : BaseWindow
    {
        public FullUpgradeView FullUpgradeView;
        public Button UpgradeButton;
        public Button UpgradeInactiveButton;
        public Image WeaponIcon;
        public Text CurrentLevelText;
        public Text NextLevelText;
        public Text MaxLevelText;
        public Text DamageValueText;
        public Text ElementValueText;
        public Text EffectChanceValueText;
        public Text EffectDamageValueText;
        public Text DurationValueText;
        public Text PriceCoinsText;
        public Text PriceOreText;
        public GameObject BottomPanelView;
        public Color CanUpgradeTextColor;
        public Color CanNotUpgradeTextColor;
        public Color ParametrDeltaTextColor;
        public Color ParametrTextColor;
        private WeaponGradeInfo _gradeInfo;
        private Weapon _weapon;

        [Dependency] public BaseUIController UiController { get; set; }
        [Dependency] public ZenratiaStatisticsController StatisticsController { get; set; }

        /// <summary>
        /// Init must run before any click, because both handlers and RefreshView read _gradeInfo
        /// and _weapon.
        /// </summary>
        public void Init(Weapon weapon, WeaponGradeInfo gradeInfo, Sprite icon)
        {
            _weapon = weapon;
            _gradeInfo = gradeInfo;
            WeaponIcon.overrideSprite = icon;
            RefreshView();
        }

        protected override void OnOpenAction()
        {
            UpgradeButton.onClick.AddListener(OnUpgradeButtonClick);
            UpgradeInactiveButton.onClick.AddListener(OnUpgradeInactiveButtonClick);
        }

        private void OnUpgradeButtonClick()
        {
            // The view is redrawn after Upgrade, and the statistics call reads GradeLevel after
            // the upgrade, so it reports the new level.
            _gradeInfo.Upgrade();
            RefreshView();
            StatisticsController.ReportMoneySpendForUpgrade(_gradeInfo.EntityId, _gradeInfo.GradeLevel);
        }

        private void OnUpgradeInactiveButtonClick()
        {
            var window = UiController.OpenWindow<MessagePopup>(WindowId.MessagePopup, false, true);
            window.InitAlert(Localization.Get("NO_MONEY"), null);
        }

        private void RefreshView()
        {
            // There is no next grade at max level, so only current values are drawn and no deltas
            // are computed.
            if (_gradeInfo.IsMaxLevel)
            {
                var currentGrade = _gradeInfo.CurrentGradeTyped;
                DamageValueText.text = ((int)currentGrade.Damage).ToString();
                ElementValueText.text = Localization.Get(_weapon.WeaponSettings.EffectLocKey);

                // The buff's Hp is shown as a positive number, so an Hp of -12 is shown as 12.
                EffectDamageValueText.text = ((int)Mathf.Abs(currentGrade.Buff.BuffedData.Hp)).ToString();
                EffectChanceValueText.text = "100%";
                DurationValueText.text = ((int)currentGrade.Buff.Poco.StartDurationValue).ToString();
                BottomPanelView.SetActive(false);

                if (FullUpgradeView != null)
                {
                    FullUpgradeView.gameObject.SetActive(true);
                    // Levels are shown one-based: a MaxGradeLevel of 4 is passed as 5.
                    FullUpgradeView.RefreshView(_gradeInfo.MaxGradeLevel + 1);
                }
            }
            else
            {
                var currentGrade = _gradeInfo.CurrentGradeTyped;
                // Each value is cut to an int: a current Damage of 10.7 and a next of 13.2 show 10
                // with a delta of (int)2.5 = 2.
                DamageValueText.text = GetParametrText((int)currentGrade.Damage, (int)(_gradeInfo.NextGradeTyped.Damage - _gradeInfo.CurrentGradeTyped.Damage));
                ElementValueText.text = Localization.Get(_weapon.WeaponSettings.EffectLocKey);

                // The delta is the absolute Hp difference: going from -10 to -15 shows 10 and +5.
                EffectDamageValueText.text = GetParametrText((int)Mathf.Abs(currentGrade.Buff.BuffedData.Hp), (int)Mathf.Abs(_gradeInfo.NextGradeTyped.Buff.BuffedData.Hp - currentGrade.Buff.BuffedData.Hp));
                EffectChanceValueText.text = "100%";
                DurationValueText.text = GetParametrText((int)currentGrade.Buff.Poco.StartDurationValue, (int)(_gradeInfo.NextGradeTyped.Buff.Poco.StartDurationValue - currentGrade.Buff.Poco.StartDurationValue));
                // Exactly one of the two buttons is shown, and the same CanUpgrade check picks the
                // price colours below.
                UpgradeButton.gameObject.SetActive(_gradeInfo.CanUpgrade);
                UpgradeInactiveButton.gameObject.SetActive(!_gradeInfo.CanUpgrade);
                BottomPanelView.SetActive(true);

                PriceCoinsText.text = _gradeInfo.NextGrade.Price.Coins.ToString();
                PriceOreText.text = _gradeInfo.NextGrade.Price.Ore.ToString();

                PriceCoinsText.color = _gradeInfo.CanUpgrade ? CanUpgradeTextColor : CanNotUpgradeTextColor;
                PriceOreText.color = _gradeInfo.CanUpgrade ? CanUpgradeTextColor : CanNotUpgradeTextColor;

                // With MaxGradeLevel 4 and GradeLevel 0, this shows "(5" plus the localized MAX
                // text and ")", current level 1 and next level 2.
                MaxLevelText.text = $"({_gradeInfo.MaxGradeLevel + 1}{Localization.Get("MAX")})";
                CurrentLevelText.text = (_gradeInfo.GradeLevel + 1).ToString();
                NextLevelText.text = (_gradeInfo.GradeLevel + 2).ToString();
            }
        }

        private string GetParametrText(int value, int delta)
        {
            // Builds rich text with two colour tags; ToHtmlStringRGBA gives eight hex digits, and
            // the delta always gets a literal "+" prefix.
            return $"<color=#{ColorUtility.ToHtmlStringRGBA(ParametrTextColor)}>{value}</color><color=#{ColorUtility.ToHtmlStringRGBA(ParametrDeltaTextColor)}>+{delta}</color>";
        }

        protected override void OnCloseAction()
        {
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
