/*
 * Health and status display for one character. Init links it to a Character and subscribes to its
 * model's BuffAdded and HpChanged events. HpChanged drives floating damage numbers drawn from a
 * round-robin text pool. BuffAdded places each ability's UI prefab under the panel until that
 * ability expires. Update refreshes the slider and health text whenever Hp differs from the value
 * last shown. Both number displays carry fractional remainders forward so that rounding each
 * change up does not drift from the real total.
 */
using DG.Tweening;
using DRARITEC.EntitySystem;
using DRARITEC.Zenratia.EntityController;
using DRARITEC.Zenratia.ScriptableObjects;
using Thinksquirrel.CShake;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityUi.Storages;

namespace DRARITEC.Zenratia
{
    public class CharacterUi : MonoBehaviour
    {
        public Image FillImage;
        public Color EnemyHealthFillColor;
        public Color HeroHealthFillColor;
        #region private fields

        [SerializeField]
        private Transform _panel;

        [SerializeField]
        private Slider _slider;

        [SerializeField]
        private Text _text;

        [SerializeField]
        private float _yPower = 1;

        [SerializeField]
        private Text[] _damageTextPool;

        [SerializeField]
        private float _xPower;

        private Character _character;

        /// <summary>
        /// _factor carries the leftover fraction for the health text, and _damageFactor carries it
        /// for the damage numbers.
        /// </summary>
        private float _factor;
        private float _damageFactor;

        /// <summary>
        /// _oldHp is the Hp last shown; _indexInPool is the next pooled text to reuse.
        /// </summary>
        private float _oldHp;
        private int   _indexInPool;

        #endregion

        #region public methods

        /// <summary>
        /// Must run before Start or Update reads _character while the slider is active. It records
        /// the starting Hp so the first refresh sees no change.
        /// </summary>
        public void Init(Character character)
        {
            _character                                         =  character;
            _character.CharacterModel.BuffAdded                += CharacterModelOnBuffAdded;
            _character.CharacterModel.HpChanged                += CharacterModelOnHpChanged;
            var canvas = GetComponent<Canvas>();
            if (canvas)
            {
                // A canvas on this object is set to render with the main camera.
                canvas.worldCamera = Camera.main;
            }
            _oldHp = _character.CharacterModel.CharacterData.Hp;
        }

        #region unity callbacks

        private void Start()
        {
            _text?.gameObject.SetActive(false);
            _panel?.gameObject.SetActive(false);
            UpdateValues();
        }

        #endregion
        #region private methods
        /// <summary>
        /// Shows one floating number per change of at least 1, carrying the fraction that was
        /// rounded away into later numbers.
        /// </summary>
        private void CharacterModelOnHpChanged(float deltaHp)
        {
            // With an empty pool nothing is shown, which also keeps the pool index and modulo
            // below valid.
            if (_damageTextPool.Length == 0)
            {
                return;
            }
            _damageFactor += deltaHp - Mathf.Ceil(deltaHp);
            // Changes smaller than 1 either way show no number; their fraction has already been
            // added to _damageFactor and appears in a later number.
            if (deltaHp < 1 && deltaHp > -1)
            {
                return;
            }

            Text text = _damageTextPool[_indexInPool];
            // Stops the move and fade tweens still running from this text's previous use before it
            // is reset.
            DOTween.Kill(text.gameObject.transform);
            DOTween.Kill(text);
            text.gameObject.transform.localPosition = Vector3.zero;
            // Example: deltaHp -2.5 shows -2 and leaves -0.5. A later -0.7 is hidden and leaves
            // -1.2. A following -3 shows -3 + Ceil(-1.2) = -4 and leaves -0.2.
            text.text                               = $"{Mathf.CeilToInt(deltaHp) + Mathf.Ceil(_damageFactor)}";
            _damageFactor                           -= Mathf.Ceil(_damageFactor);
            // Positive changes are green; losses are orange for the four listed entity ids and red
            // for all others.
            text.color = deltaHp > 0
                ? Color.green
                : _character.EntityId == EntityIDs.Artem || _character.EntityId == EntityIDs.Kira || _character.EntityId == EntityIDs.Viktor || _character.EntityId == EntityIDs.Philipp
                    ? new Color(1, 0.5f, 0)
                    : Color.red;
            // The text stays visible for 0.8 s, then fades out over 0.2 s, ending together with
            // the 1 s move.
            text.DOColor(Color.clear, 0.2f).SetDelay(0.8f);

            Transform transform = text.gameObject.transform;
            // The target is _yPower upward plus a random horizontal offset within ±_xPower,
            // measured from the position just reset to the pool origin.
            Vector3 target = new Vector3(transform.position.x + Random.Range(-_xPower, _xPower), transform.position.y + _yPower,
                                  transform.position.z);
            text.gameObject.transform.DOMove(target, 1);
            // Wraps around, so with 4 texts the fifth change reuses the first.
            _indexInPool = (_indexInPool + 1) % _damageTextPool.Length;
        }

        private void CharacterModelOnBuffAdded(ExpirablePOCO expirableInstance)
        {
            // Only abilities that have a UI prefab get an icon.
            if (!(expirableInstance is AbilityPOCO ability) || ability.Ui == null)
            {
                return;
            }

            var go = Instantiate(ability.Ui);
            // The copy is parented to the panel with its local transform reset, and it is stored
            // on the ability so the ability's expiry can remove it.
            go.transform.SetParent(_panel);
            go.transform.localScale    = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            ability.UiInstance         = go;
            expirableInstance.Expired  += ExpirableInstanceOnExpired;
        }

        private void ExpirableInstanceOnExpired(ExpirablePOCO expirable)
        {
            // Unsubscribes first so the handler runs once per ability.
            expirable.Expired -= ExpirableInstanceOnExpired;
            if (expirable is AbilityPOCO ability)
            {
                Destroy(ability.UiInstance.gameObject);
            }
        }

        private void Update()
        {
            // Refreshes only while the slider is active and Hp differs from the last value shown.
            if (!_slider.IsActive())
                return;
            if (_oldHp == _character.CharacterModel.CharacterData.Hp)
                return;

            UpdateValues();
        }

        protected void UpdateValues()
        {
            if (!_slider.IsActive())
                return;
            // Here deltaHp is positive for damage, the reverse of the HpChanged sign. Example: Hp
            // going from 100 to 97.5 gives deltaHp 2.5 and _factor -0.5, so the text shows
            // Ceil(97.5) + Ceil(-0.5) = 98 over the rounded-up MaxHp.
            var deltaHp = _oldHp - _character.CharacterModel.CharacterData.Hp;
            _oldHp = _character.CharacterModel.CharacterData.Hp;
            _slider.value = _character.CharacterModel.CharacterData.Hp / _character.CharacterModel.CharacterData.MaxHp;
            _factor += deltaHp - Mathf.Ceil(deltaHp);

            _slider.value = _character.CharacterModel.CharacterData.Hp / _character.CharacterModel.CharacterData.MaxHp;
            if (_text != null)
            {
                _text.text = string.Format("{0}", Mathf.Ceil(_character.CharacterModel.CharacterData.Hp) + Mathf.Ceil(_factor)) +
                             string.Format("/{0}", Mathf.Ceil(_character.CharacterModel.CharacterData.MaxHp));
            }

            // Keeps only the leftover fraction for the next refresh.
            _factor -= Mathf.Ceil(_factor);
        }
        #endregion
        #endregion

        /// <summary>
        /// Hides the whole UI object, which also stops its Update from running.
        /// </summary>
        public void ReportCharKilled()
        {
            gameObject.SetActive(false);
        }
    }
}
