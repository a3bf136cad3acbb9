/*
 * Visual effect object tied to one ability. Init places it at the target and subscribes to the
 * ability's Expired event, and Update can keep it on the ability's owner. Expiry unsubscribes,
 * tears down the animation controller and FX container, and destroys the object. Init must run
 * before the first Update when following is on, since Update reads _ability.
 */
using DRARITEC.Animation;
using DRARITEC.Zenratia.EntityController;
using DRARITEC.Zenratia.ScriptableObjects;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Zenratia
{
    public class AbilityFx : SceneObject
    {
    #region private fields

    [SerializeField]
    private bool _followOwner;
    
    [SerializeField]
    private FXContainer _container;

    [SerializeField]
    private BaseAnimationController _animationController;

    private AbilityPOCO _ability;

    #endregion

    #region public methods

    public void Init(AbilityPOCO ability, CharacterModel target)
    {
        _ability                 =  ability;
        ability.Expired += AbilityOnExpired;
        transform.position = target.Position;
    }

    private void AbilityOnExpired(ExpirablePOCO ability)
    {
        ability.Expired -= AbilityOnExpired;
        _animationController?.OnDestroy();
        _container?.OnDestroy();
        Destroy(gameObject);
    }

    #endregion
    
    #region unity methods

    void Update()
    {
        if (_followOwner)
        {
            transform.position = _ability.Owner.Position;
        }
    }

    #endregion
    }
}
